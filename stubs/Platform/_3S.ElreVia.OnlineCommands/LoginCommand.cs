// Stand-in for the host platform: the login command. It logs in to the active application of the
// primary project (on the in-process device stand-in).
using System;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{5b3f0d72-9c41-4e8a-b6d2-17e8a4c39f05}")]
    public class LoginCommand : IStandardCommand
    {
        public Guid Category => new Guid("{8DDBE3C7-2966-4ba9-A27B-7DB46265241D}");

        public string Name => "Login";

        public string Description => "Logs in to the active application";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => ActiveApplication != Guid.Empty && !Online.GetApplication(ActiveApplication).IsLoggedIn;

        public string[] BatchCommand => new[] { "online", "login" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("There is no active application to log in to.");
            }
            Online.Login(ActiveApplication);
        }

        private static OnlineManager Online => ComponentManager.Singleton.GetSystemInstance<OnlineManager>();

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
