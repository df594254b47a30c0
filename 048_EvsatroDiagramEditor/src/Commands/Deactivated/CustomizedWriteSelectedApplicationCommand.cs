/*
 * Hides and disables the write selected application command in menus and context menus.
 * ExecuteBatch still forwards any call to the original command unchanged.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Commands.Deactivated
{
    [TypeGuid("{96a26cca-d523-4544-9d47-cd299324e374}")]
    public class CustomizedWriteSelectedApplicationCommand : BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid
        {
            get { return CodeBase.Guids.CommandGuids.WriteSelectedApplicationCommand; }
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
        /// Pass-through only; no checks are added before the original command executes.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
