/*
 * Overrides the command identified by OriginalCommandGuid, keeping it disabled and invisible in
 * all menus. A batch call is still passed straight through to the original command with the same
 * arguments.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("0FBAD21A-F56C-4D67-A904-CA59DC892D83")]
    public class CustomizedModeLockedCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The override is matched to the replaced command through this fixed identifier.
        /// </summary>
        public override Guid OriginalCommandGuid => new Guid("{c39db5b0-9e3e-463c-9fbe-ea760895a195}");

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
