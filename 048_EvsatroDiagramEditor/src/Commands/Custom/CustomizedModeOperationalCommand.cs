/*
 * Overrides the command that OriginalCommandGuid names, so that it never shows or enables in menus
 * or context menus. ExecuteBatch still runs the original command with the given arguments.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("77970118-5D11-45BA-8034-E993443E243C")]
    public class CustomizedModeOperationalCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// This fixed identifier ties the override to the command it hides.
        /// </summary>
        public override Guid OriginalCommandGuid => new Guid("{12434183-b7b6-4e9b-b754-81e2c13b2dd2}");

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
