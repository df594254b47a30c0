/*
 * Wraps the platform Cut command. It shares Copy's rules for disabling selections that hold
 * protected devices or Modbus connector nodes, asks for confirmation before building batch
 * arguments, and sets CoDeSysDeviceHelper.IsCutting when cutting outside an editor.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using System.Windows.Forms;
using CodeBase.Guids;
using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// "Cut" customized command. Validates whether can be cut and asks confirmation for deleting the selected node.
    /// </summary>
    [TypeGuid("{66186708-f2af-4df8-ba3d-cf38a0cc5144}")]
    public class CustomizedCutCommand : BaseOveriddenCommand
    {
        #region Attributes
        
        private static readonly Guid OriginalCutCommandGuid = new Guid("{586fb001-60ca-4dd1-a2f9-f9319ee13c95}");

        #endregion

        #region Properties

        #region OriginalCommandGuid

        public override Guid OriginalCommandGuid
        {
            get { return OriginalCutCommandGuid; }
        }

        #region CommandEnabled

        /// <summary>
        /// Check whether selected object exists
        /// </summary>
        internal static bool CommandEnabled
        {
            get
            {
                // Unlike the Copy wrapper, these checks run in every view, not only the navigator;
                // an empty selection leaves the command enabled.
                foreach (ISVNode selectedSVNode in SelectedSVNodes)
                {
                    if (selectedSVNode.GetObjectToRead().Object is IDeviceObject selectedDeviceObject)
                    {
                        if (!UniqueDevices.CanDeleteOrCopyDevice(selectedDeviceObject))
                        {
                            return false;
                        }
                    }

                    if (ModbusHelper.Connectors.Contains(selectedSVNode.Name))
                    {
                        return false;
                    }
                } 

                return true;
            }
        }

        #endregion

        #endregion

        #endregion

        #region Methods

        #region CreateBatchArguments

        public override string[] CreateBatchArguments(bool isInvokedByContextMenu, IStandardCommand originalCommand)
        {
            // The prompt defaults to No. Any answer other than Yes returns null instead of
            // arguments, and the base arguments are never built.
            if (AP.MessageService.Prompt(Resources.Strings.CustomizedDeleteCommand_Confirm,
                    PromptChoice.YesNo, PromptResult.No) != PromptResult.Yes)
            {
                return null;
            }

            return base.CreateBatchArguments(isInvokedByContextMenu, originalCommand);
        }

        #endregion

        #region GetEnabled

        public override bool GetEnabled(ICommand originalCommand)
        {
            // Requires both the platform's own state and the selection checks above.
            return originalCommand.Enabled && CommandEnabled;
        }

        #endregion

        #region ExecuteBatch

		public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
		{
			// Set only when no editor is current; a later copy outside an editor clears it again
			// through CustomizedCopyCommand.
			if (CurrentEditor == null)
				CoDeSysDeviceHelper.IsCutting = true;

			originalCommand.ExecuteBatch(arguments);
		}

		#endregion

		#endregion
	}
}
