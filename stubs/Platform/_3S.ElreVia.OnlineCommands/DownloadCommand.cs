// Stand-in for the host platform: the download command. It logs in to the active application of
// the primary project (on the in-process device stand-in) and downloads it.
using System;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{0e1c5a8f-3d27-4b6e-9f41-7a2b8c6d5e93}")]
    public class DownloadCommand : IStandardCommand
    {
        public Guid Category => new Guid("{8DDBE3C7-2966-4ba9-A27B-7DB46265241D}");

        public string Name => "Download";

        public string Description => "Logs in to the active application and downloads it";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => ActiveApplication != Guid.Empty;

        public string[] BatchCommand => new[] { "online", "download" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("There is no active application to download.");
            }
            var online = ComponentManager.Singleton.GetSystemInstance<OnlineManager>();
            if (!online.GetApplication(ActiveApplication).IsLoggedIn)
            {
                online.Login(ActiveApplication);
            }
            online.Download(ActiveApplication, KindOfDownloadCommand.DownloadApplication);
        }

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        private static Guid ActiveApplication => ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject?.ActiveApplication ?? Guid.Empty;
    }
}
