/*
 * Wraps the platform's Save As command and keeps its enabled state and its execution unchanged. It
 * narrows visibility: the command appears only in non-context menus, and only when the primary
 * project's path has a ".library" extension.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{e2256076-2f95-47df-b375-347deda0e1e8}")]
    public class CustomizedFileSaveAsCompiledLibraryCommand : BaseOveriddenCommand
    {
        #region Fields

        private static readonly Guid OriginalFileSaveAsCommandGuid = new Guid("{82d40622-dcc1-414c-ade2-2068c2c1808a}");

        #endregion

        #region Public Properties

        public override Guid OriginalCommandGuid
        {
            get { return OriginalFileSaveAsCommandGuid; }
        }

        #endregion

        #region Public Methods

        public override bool GetEnabled(ICommand originalCommand)
        {
            return originalCommand.Enabled;
        }

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
            // A missing project or a null path both become an empty string. Its extension is
            // empty, so the command is hidden. For example, "Lib.LIBRARY" matches because the
            // comparison ignores case.
            string projectPath = primaryProject == null ? string.Empty : primaryProject.Path ?? string.Empty;
            bool isLibrary = string.Equals(System.IO.Path.GetExtension(projectPath), ".library", StringComparison.OrdinalIgnoreCase);

            return !isContextMenu && isLibrary;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }

        #endregion
    }
}
