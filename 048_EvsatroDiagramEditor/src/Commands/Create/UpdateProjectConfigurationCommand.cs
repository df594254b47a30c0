/*
 * Exposes a project-menu command that hands its batch arguments to a new
 * CreateProject.UpdateProjectConfiguration and disposes that object afterwards. Enabled and
 * IsVisible test the same condition, a non-null primary project, so without a project the command
 * is neither shown nor enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Options;
using CodeBase.Guids;

namespace Evsatro.DiagramEditor.Commands.Create
{
    [TypeGuid("{EC26AAF9-1A64-4D34-8E90-4EA779952C43}")]
    public class UpdateProjectConfigurationCommand : IStandardCommand
    {
        #region Implementation of ICommand

        public Guid Category { get { return CommandCategoryGuids.ProjectMenuCategoryGuid; } }

        public string Name { get { return "Update Project Configuration Remotely"; } }

        public string Description { get { return "Update Project Configuration Remotely"; } }

        public string ToolTipText { get { return Name; } }

        /// <summary>
        /// Evaluated on each read, so the state follows the current primary project rather than the
        /// one present when the command was registered.
        /// </summary>
        public bool Enabled { get { return AP.Deps.Engine.Projects.PrimaryProject != null; } }

        public string[] BatchCommand { get { return null; } }

        public Icon SmallIcon { get { return null; } }

        public Icon LargeIcon { get { return SmallIcon; } }

        public bool IsVisible(bool bContextMenu) { return AP.Deps.Engine.Projects.PrimaryProject != null; }

        public void AddedToUI() { }

        public void RemovedFromUI() { }

        public void ExecuteBatch(string[] arguments) 
        { 
            // The using block disposes projConfig whether Run returns or throws.
            using (CreateProject.UpdateProjectConfiguration projConfig = new CreateProject.UpdateProjectConfiguration())
            {
                projConfig.Run(arguments);
            }
        }

        /// <summary>
        /// Yields a single element, the literal text "arguments", which ExecuteBatch would forward
        /// unchanged to Run.
        /// </summary>
        public string[] CreateBatchArguments() { return new string[] { "arguments" }; }

        #endregion Implementation of ICommand
    }
}
