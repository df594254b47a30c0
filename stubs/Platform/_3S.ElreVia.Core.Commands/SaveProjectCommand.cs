// Stand-in for the host platform: the host's "Save project" command (the GUID the product's
// customized save command wraps). It saves the primary project.
using System;
using System.Drawing;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{0e1415d3-e28c-46ec-93b1-10a1d470f9df}")]
    public class SaveProjectCommand : IStandardCommand
    {
        public Guid Category => new Guid("{2b7e91d4-6c3a-4f58-9e0d-81a5c4f6b237}");

        public string Name => "Save Project";

        public string Description => "Saves the primary project";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject != null;

        public string[] BatchCommand => new[] { "file", "save" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject.Save();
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
