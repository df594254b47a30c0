/*
 * Replaces the command whose identifier OriginalCommandGuid returns, so it is always disabled and
 * hidden in both normal and context menus. Batch execution still forwards its arguments unchanged
 * to the original command.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("4FB88D54-4995-4240-B098-A1A48B138947")]
    public class CustomizedModeDebugCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// A new Guid is built on each read, and it identifies which existing command this override
        /// replaces.
        /// </summary>
        public override Guid OriginalCommandGuid => new Guid("{f1957746-e8f9-43d4-91f0-5edd7c57e38e}");

        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
