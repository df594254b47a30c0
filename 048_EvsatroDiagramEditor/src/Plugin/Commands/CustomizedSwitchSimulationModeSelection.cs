/*
 * Customizes the host's simulation-mode selection toggle, found through
 * CommandGuids.SwitchSimulationModeSelectionCommandGuid, so that it is never shown. Execution,
 * enabled and checked state, icons and texts all pass straight through to the original command.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;
using System.Drawing;
using System;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// The type GUID identifies this customization to the host's component system and differs from
    /// the GUID of the wrapped command.
    /// </summary>
    [TypeGuid("{ee6ae756-52d2-441d-a00e-1199914feaba}")]
    public class CustomizedSwitchSimulationModeSelection : ICustomizedToggleCommand, ICustomizedCommand
    {
        #region ICustomizedToggleCommand Members

        public Guid OriginalCommandGuid
        {
            get
            {
                return CommandGuids.SwitchSimulationModeSelectionCommandGuid;
            }
        }

        /// <summary>
        /// The command is hidden whether or not the caller is a context menu. Only visibility
        /// changes; every other member keeps the original behavior.
        /// </summary>
        public bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        /// <summary>
        /// Forwards the arguments unchanged and makes no project edits, unlike the
        /// active-application customization.
        /// </summary>
        public void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }

        /// <summary>
        /// Uses the context-menu-aware overload when the original implements IStandardCommand2, and
        /// falls back to the parameterless CreateBatchArguments otherwise.
        /// </summary>
        public string[] CreateBatchArguments(bool bInvokedByContextMenu, IToggleCommand originalCommand)
        {
            IStandardCommand2 standardCommand = originalCommand as IStandardCommand2;
            if (standardCommand == null)
            {
                return originalCommand.CreateBatchArguments();
            }
            return standardCommand.CreateBatchArguments(bInvokedByContextMenu);
        }

        /// <summary>
        /// A command that is not an IToggleCommand, or is null, reads as unchecked because the
        /// as-cast yields null.
        /// </summary>
        public bool GetChecked(ICommand command)
        {
            IToggleCommand toggleCommand = command as IToggleCommand;
            return toggleCommand != null && this.GetChecked(toggleCommand);
        }

        public bool GetChecked(IToggleCommand originalCommand)
        {
            return originalCommand.Checked;
        }

        public bool GetRadioCheck(IToggleCommand originalCommand)
        {
            return originalCommand.RadioCheck;
        }

        #endregion

        #region ICustomizedCommand Members

        /// <summary>
        /// This and the remaining members only forward to the original command, so its enabled
        /// state, names, icons, texts, category and UI hooks apply as they are.
        /// </summary>
        public void AddedToUI(ICommand originalCommand)
        {
            originalCommand.AddedToUI();
        }

        public string[] GetBatchCommand(ICommand originalCommand)
        {
            return originalCommand.BatchCommand;
        }

        public Guid GetCategory(ICommand originalCommand)
        {
            return originalCommand.Category;
        }

        public string GetDescription(ICommand originalCommand)
        {
            return originalCommand.Description;
        }

        public bool GetEnabled(ICommand originalCommand)
        {
            return originalCommand.Enabled;
        }

        public Icon GetLargeIcon(ICommand originalCommand)
        {
            return originalCommand.LargeIcon;
        }

        public string GetName(ICommand originalCommand)
        {
            return originalCommand.Name;
        }

        public Icon GetSmallIcon(ICommand originalCommand)
        {
            return originalCommand.SmallIcon;
        }

        public string GetToolTipText(ICommand originalCommand)
        {
            return originalCommand.ToolTipText;
        }

        public void RemovedFromUI(ICommand originalCommand)
        {
            originalCommand.RemovedFromUI();
        }

        #endregion
    }
}
