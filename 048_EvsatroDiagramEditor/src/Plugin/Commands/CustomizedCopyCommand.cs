/*
 * Wraps the platform Copy command. It disables copying for selections that hold protected devices
 * or Modbus connector nodes, and clears the cutting flag that the Cut wrapper sets.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.NavigatorControl;
using _3S.ElreVia.ProjectArchive;
using System;
using System.Linq;
using CodeBase.Guids;
using CodeBase.Messages;
using _3S.ElreVia.Core.Objects;
using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// "Copy" customized command. Validates whether can be copied / duplicated.
    /// </summary>
    [TypeGuid("{5e923c11-fa07-486a-b5b5-4957a8af0e8c}")]
    public class CustomizedCopyCommand : BaseOveriddenCommand
    {
        #region Attributes

        private static readonly Guid OriginalCopyCommandGuid = new Guid("{e76b8e0b-9247-41e7-93d5-80fe36af9449}");

        #endregion

        #region Properties

        #region OriginalCommandGuid

        public override Guid OriginalCommandGuid
        {
            get { return OriginalCopyCommandGuid; }
        }

        #region CommandEnabled

        /// <summary>
        /// Check whether selected object exists
        /// </summary>
        internal static bool CommandEnabled
        {
            get
            {
                // The checks apply only while the active view is the navigator, so copying stays
                // enabled in any other view and for an empty selection. A single device failing
                // CanDeleteOrCopyDevice, or a single node whose name is in
                // ModbusHelper.Connectors, disables it.
                foreach (ISVNode selectedSVNode in SelectedSVNodes)
                {
                    if (SystemInstances.Engine.Frame.ActiveView is INavigatorControl)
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
                }

                return true;
            }
        }

        #endregion

        #endregion

        #endregion

        #region Methods

        #region GetEnabled

        public override bool GetEnabled(ICommand originalCommand)
        {
            // Both must hold: the platform's own state and the checks above.
            return originalCommand.Enabled && CommandEnabled;
        }

        #endregion

        #region ExecuteBatch

		public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
		{
			// With no current editor, IsCutting is reset to false, the opposite of what
			// CustomizedCutCommand sets in the same case; inside an editor the flag is left as it
			// is.
			if (CurrentEditor == null)
				CoDeSysDeviceHelper.IsCutting = false;

			originalCommand.ExecuteBatch(arguments);
		}

		#endregion

		#endregion
	}
}
