/*
 * Hides and disables the force selected application command everywhere. ExecuteBatch still passes
 * any call straight to the original command with its arguments.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Commands.Deactivated
{
    [TypeGuid("{5eeb8a1d-19f5-40b1-8c12-df71eda12f55}")]
    public class CustomizedForceSelectedApplicationCommand : BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid
        {
            get { return CodeBase.Guids.CommandGuids.ForceSelectedApplicationCommand; }
        }

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        /// <summary>
        /// Kept as a pass-through, so a call that arrives anyway acts as the original command.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
