// Stand-in for the host platform: the host's "Close project" command (the GUID the product's
// customized close command wraps). It closes the primary project.
using System;
using System.Drawing;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{7B7D5056-5CD3-4132-9E49-D64781BF4A7C}")]
    public class CloseProjectCommand : IStandardCommand
    {
        public Guid Category => new Guid("{2b7e91d4-6c3a-4f58-9e0d-81a5c4f6b237}");

        public string Name => "Close Project";

        public string Description => "Closes the primary project";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject != null;

        public string[] BatchCommand => new[] { "file", "close" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            var projects = (ProjectManager)ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects;
            projects.Close(projects.PrimaryProject);
        }

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }
    }
}
