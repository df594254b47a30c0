/*
 * Hides and disables the login selected application command in both menus and context menus.
 * ExecuteBatch still forwards any call to the original command with its arguments unchanged.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("1E3E6B4A-4F8C-44ED-9112-A9D405A64599")]
    public class CustomizedLoginSelectedApplicationCommand : BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid
        {
            get { return CodeBase.Guids.CommandGuids.LoginSelectedApplicationCommand; }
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
        /// A plain pass-through, so a call that reaches it behaves like the original command.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
