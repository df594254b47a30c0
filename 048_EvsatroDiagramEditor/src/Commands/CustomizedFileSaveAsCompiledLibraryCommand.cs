/*
 * Wraps an existing save-as command, found by the Guid below, so that it shows only outside
 * context menus while the primary project file has a .library extension; its enabled state and its
 * execution pass straight to that command.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{e2256076-2f95-47df-b375-347deda0e1e8}")]
    public class CustomizedFileSaveAsCompiledLibraryCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalFileSaveAsCommandGuid = new Guid("{82d40622-dcc1-414c-ade2-2068c2c1808a}");

        public override Guid OriginalCommandGuid => OriginalFileSaveAsCommandGuid;

        public override bool GetEnabled(ICommand originalCommand) => originalCommand.Enabled;

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            // A missing project or path becomes an empty string, which has no extension, so the
            // command stays hidden.
            string projectPath = AP.Deps.Engine.Projects.PrimaryProject?.Path ?? String.Empty;
            // The comparison ignores case, so a project named Pump.LIBRARY also counts as a
            // library.
            var isLibrary = String.Equals(System.IO.Path.GetExtension(projectPath),
                ".library", StringComparison.OrdinalIgnoreCase);

            return !isContextMenu & isLibrary;
        }
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
