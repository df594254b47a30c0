/*
 * Wraps the platform Add Device command with extra enablement rules and post-insert work.
 * GetEnabled inspects the selected navigator node: devices that allow no more children, Profibus
 * masters and slaves, and Ethernet connector nodes each have their own checks. Only when none of
 * these decides does it fall back to the original command's state combined with CommandEnabled.
 * ExecuteBatch limits the device name length, runs the original command and then refreshes the
 * client IO mappings.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.NavigatorControl;
using System;
using System.Windows.Forms;
using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using CodeBase.Guids;
using System.Diagnostics.PerformanceData;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Messages;
using Evsatro.Utilities;
using System.ComponentModel.Design;
using System.Linq;
using System.Globalization;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// "Add Device" customized command. Validates whether can be inserted and executes 'Add Device' command
    /// </summary>
    [TypeGuid("{97fef727-98cf-4f34-8bd5-890906f620f0}")]
    public class CustomizedAddDeviceCommand : BaseOveriddenCommand
    {
        #region Attributes

        private static readonly Guid OriginalAddDeviceCommandGuid = CommandGuids.AddDeviceCommandGuid;

        #endregion

        #region Properties

        #region OriginalCommandGuid

        public override Guid OriginalCommandGuid
        {
            get { return OriginalAddDeviceCommandGuid; }
        }

        #region CommandEnabled

        /// <summary>
        /// False only when the selected node holds a device whose identification id is a Modbus
        /// device id; having no selection counts as enabled.
        /// </summary>
        internal static bool CommandEnabled
        {
            get
            {
                var selectedSVNode = SelectedSVNode;
                if (selectedSVNode != null)
                {
                    if (selectedSVNode.GetObjectToRead().Object is IDeviceObject object2 &&
                        ModbusDataBase.IsModbusDeviceId(object2.DeviceIdentification.Id))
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

        #region GetEnabled

        public override bool GetEnabled(ICommand originalCommand)
        {
            var selectedNode = SelectedSVNode;
            if (selectedNode != null)
            {
                var selectedObject = selectedNode.GetObjectToRead();

                // Runs before the type test, so for non-device objects the `as` cast hands null to
                // CanAddNewChild.
                if (!UniqueDevices.CanAddNewChild(selectedObject.Object as IDeviceObject))
                    return false;

                if (selectedObject.Object is IDeviceObject deviceObject)
                {
                    if (ProfibusHelper.IsProfibusMaster(deviceObject.DeviceInfo.Categories))
                    {
                        // Reads the object again through the object manager using the device's own
                        // project handle and object guid. Parameter 2147483658 is then looked up
                        // on its first connector, and a value of "1" disables adding. The device
                        // must have at least one connector.
                        var profibusParentObject = SystemInstances.ObjectMgr.GetObjectToRead(
                            deviceObject.MetaObject.ProjectHandle,
                            deviceObject.MetaObject.ObjectGuid);

                        var profibusPortParameter = ParameterHelper.GetConnectorParameter(
                            2147483658L,
                            (profibusParentObject.Object as IDeviceObject).Connectors[0]);

                        if (profibusPortParameter != null)
                        {
                            if (profibusPortParameter.Value == "1") return false;  /// Dupla porta
                        }
                    }

                    if (ProfibusHelper.IsProfibusSlave(deviceObject.DeviceInfo.Categories))
                    {
                        // Disabled once the project's DP module count reaches the maximum; for
                        // example, a count of 5 with a maximum of 5 returns false, while 4 of 5
                        // lets the checks continue.
                        if (ProfibusHelper.GetNumberOfDpModulesInProject(deviceObject.MetaObject.ProjectHandle)
                            >= ProfibusHelper.GetMaximumDpModulesInProject(deviceObject.MetaObject.ProjectHandle))
                        {
                            return false; /// - Maximum number of DP modules in the project has been reached
                        }
                    }
                }

                // Ethernet connector nodes are recognised by name, and every decision in this
                // branch returns without consulting the original command's Enabled state.
                if (selectedObject != null)
                {
                    if (ModbusHelper.EthernetConnectors.Contains(selectedObject.Name))
                    {
                        var parentObject = SystemInstances.ObjectMgr.GetObjectToRead(
                            selectedObject.ProjectHandle,
                            selectedObject.ParentObjectGuid);
                        
                        // When IsNX5000 holds for the parent device, parameter 2147483658 set to
                        // "1" on the parent's first connector disables adding; otherwise adding is
                        // allowed.
                        if (CoDeSysDeviceHelper.IsNX5000(parentObject.Object as IDeviceObject))
                        {
                            var singlePortParameter = ParameterHelper.GetConnectorParameter(
                                2147483658L,
                                (parentObject.Object as IDeviceObject).Connectors[0]);

                            if (singlePortParameter != null)
                            {
                                if (singlePortParameter.Value == "1")  //TRUE = 1
                                {
                                    return false; /// - Can NOT add another ETH device if SinglePort is checked 
                                }
                            }
                        }
                        else
                        {
                            // Starts as active; only a CPU with more than one Ethernet connector
                            // can turn it off.
                            bool isActivePort = true;
                            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(selectedObject.ProjectHandle);
                            var identifierConnector = EthernetHelper.GetFirstConnector(selectedObject.Name);

                            if (EthernetHelper.EthernetConnectors(cpuDevice).Count() > 1)
                            {
                                var explicitConnectors = ParameterHelper.GetExplicitConnectors(cpuDevice);

                                // Checks each explicit connector that has module type 60000, the
                                // Parent role and a visible interface name containing the selected
                                // connector's identifier. Parameter 6 set true makes the port
                                // inactive; otherwise parameter 15 set true does. Both values go
                                // through bool.Parse, so they must be True or False text. A later
                                // matching connector that has parameter 6 overwrites an earlier
                                // result.
                                foreach (var explicitConnector in explicitConnectors)
                                {
                                    if (explicitConnector.ModuleType == 60000 &&
                                        explicitConnector.ConnectorRole == ConnectorRole.Parent &&
                                        explicitConnector.VisibleInterfaceName.Contains(identifierConnector))
                                    {
                                        var dualMode = ParameterHelper.GetConnectorParameter(6L,
                                                                                            explicitConnector);
                                        var singlePort = ParameterHelper.GetConnectorParameter(15L,
                                                                                            explicitConnector);

                                        if (dualMode != null)
                                        {
                                            isActivePort = !bool.Parse(dualMode.Value);
                                        }

                                        if (isActivePort && singlePort != null)
                                        {
                                            isActivePort = !bool.Parse(singlePort.Value);
                                        }
                                    }
                                }
                            }

                            // An EtherCAT device under the connector blocks adding even on an
                            // active port.
                            if (EthercatHelper.VerifyEthercatExistsInConnector(selectedObject)) return false;

                            // A node whose object name contains the identifier is allowed
                            // regardless of the port flags; every other node follows isActivePort.
                            if (selectedObject.Object.MetaObject.Name.Contains(identifierConnector))
                            {
                                return true;
                            }

                            return isActivePort;
                        }
                    }
                }
            }

            // Reached for non-Ethernet selections and when nothing is selected.
            return originalCommand.Enabled && CommandEnabled;
        }

        #endregion

        #region ExecuteBatch

        /// <summary>
        /// - Executes "Add Device" command
        /// - Updates Client/Server Modbus Mappings after adding
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // Holds the text shown when the cancellation below is caught; it stays empty when the
            // cancellation comes from the original command.
            var errorMessage = string.Empty;
            try
            {
                CompareDiffHelper.LookingForCompareDiffView();

                // The last argument is taken as the device name, so arguments must not be empty. A
                // name of 256 characters or more is rejected before anything is added.
                int deviceNameIndex = arguments.Length - 1;
                if (arguments[deviceNameIndex].Length > 255)
                {
                    var errorObject = new CancelledByUserException();
                    errorMessage = string.Format(CultureInfo.InvariantCulture, Resources.Strings.BehavioralHooks_InvalidModuleName, 255);

                    throw errorObject;
                }

                originalCommand.ExecuteBatch(arguments);

                // Mappings are refreshed only after the original command returns without throwing.
                UpdateClientIoMappings.UpdateMappings();                
            }
            catch (CancelledByUserException ex)
            {
                if (ex != null) 
                    VeltebexMessageBox.ShowError(errorMessage);
            }
        }

        #endregion

        #endregion
    }
}
