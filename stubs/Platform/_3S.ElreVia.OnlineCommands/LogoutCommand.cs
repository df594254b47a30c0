// Stand-in for the host platform: the logout command of the active application of the primary
// project.
using System;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{a7c2e815-4f6b-4d39-8e01-6b5d9f2c7a48}")]
    public class LogoutCommand : IStandardCommand
    {
        public Guid Category => new Guid("{8DDBE3C7-2966-4ba9-A27B-7DB46265241D}");

        public string Name => "Logout";

        public string Description => "Logs out of the active application";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => ActiveApplication != Guid.Empty && Online.GetApplication(ActiveApplication).IsLoggedIn;

        public string[] BatchCommand => new[] { "online", "logout" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("The active application is not logged in.");
            }
            Online.Logout(ActiveApplication);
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
