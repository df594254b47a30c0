// Stand-in for the host platform: the host's "New project" command (the GUID the product's
// customized new command wraps). It opens a new, empty project at the chosen path as the primary
// project; the batch argument is that path. The dialog offers the empty project and the project
// templates of the plug-ins (each registered IProjectWizard class); the TypeGuid of the chosen
// template's wizard is the second batch argument, and that wizard creates the project.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Commands
{
    [TypeGuid("{142063ff-039a-46ff-afd8-16c0c4afaacd}")]
    public class NewProjectCommand : IStandardCommand
    {
        public Guid Category => new Guid("{2b7e91d4-6c3a-4f58-9e0d-81a5c4f6b237}");

        public string Name => "New Project...";

        public string Description => "Creates a new, empty project";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => true;

        public string[] BatchCommand => new[] { "file", "new" };

        public string[] CreateBatchArguments()
        {
            Guid[] wizards = ProjectWizards();
            string filter = "Empty project (*.project)|*.project" + string.Concat(wizards.Select(w => "|" + ComponentManager.Singleton.PlugInCache.GetType(w).Name + " (*.project)|*.project"));
            using (var dialog = new SaveFileDialog { Filter = filter, DefaultExt = "project" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                return dialog.FilterIndex > 1 ? new[] { dialog.FileName, wizards[dialog.FilterIndex - 2].ToString() } : new[] { dialog.FileName };
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null || arguments.Length < 1)
            {
                throw new BatchTooFewArgumentsException(BatchCommand, arguments?.Length ?? 0, 1);
            }
            string path = Path.GetFullPath(arguments[0]);
            if (arguments.Length > 1)
            {
                ComponentManager.Singleton.CreateInstance<Objects.IProjectWizard>(new Guid(arguments[1])).Execute(Path.GetFileName(path), Path.GetDirectoryName(path));
                return;
            }
            ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.CreateProject(Path.GetDirectoryName(path), Path.GetFileName(path), ProjectAttributes.Primary);
        }

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        /// <summary>The TypeGuids of the project wizards the plug-ins register.</summary>
        private static Guid[] ProjectWizards() => ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(Objects.IProjectWizard).FullName).ToArray();
    }
}
