/*
 * Hides and disables the host menu command whose GUID it overrides: IsVisible and GetEnabled
 * always return false, so the item is neither shown nor clickable, while ExecuteBatch still
 * forwards any batch call unchanged to the original command.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// Used to disable "Control Alliance" menus
    /// </summary>
    [TypeGuid("{e925e5af-3a28-4ba8-aaa8-bfcf042f4b2c}")]
    class CustomizedDisableAutomationAllianceMenuCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalAutomationAllianceCommandGuid = new Guid("{e44f7974-9393-45ed-8a51-8380331a4683}");
        public override Guid OriginalCommandGuid => OriginalAutomationAllianceCommandGuid;

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // Batch execution does not consult the menu state, so scripted calls still reach the
            // original command.
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
