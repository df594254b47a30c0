// Stand-in for the host platform: the host's "Open project" command (the GUID the product's
// customized open command wraps). It opens the project at the path given first as the primary
// project; the in-memory stand-in opens again a project closed in this run.
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{9d09e965-6254-46fd-9c21-b27fd2e97b52}")]
    public class OpenProjectCommand : IStandardCommand
    {
        public Guid Category => new Guid("{2b7e91d4-6c3a-4f58-9e0d-81a5c4f6b237}");

        public string Name => "Open Project...";

        public string Description => "Opens a project";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => true;

        public string[] BatchCommand => new[] { "file", "open" };

        public string[] CreateBatchArguments()
        {
            using (var dialog = new OpenFileDialog { Filter = "Project files (*.project)|*.project" })
            {
                return dialog.ShowDialog() == DialogResult.OK ? new[] { dialog.FileName } : null;
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null || arguments.Length < 1)
            {
                throw new BatchTooFewArgumentsException(BatchCommand, arguments?.Length ?? 0, 1);
            }
            ((ProjectManager)ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects).Open(arguments[0]);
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
