/*
 * Binds this page's controls to device parameters through a FormParameterLoader built over the
 * client, NX5100 and master binding types, then shows or hides fields by which binding the loader
 * resolved. Reload, Save and the selection calls all pass straight to that loader. The advanced
 * button reads the device's parent object, loads its client binding to learn whether it runs RTU
 * over TCP, and opens a settings dialog that is saved or cancelled by its result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using CodeBase.DeviceBinding;
using CodeBaseUI.DeviceEditor;
using CodeBaseUI.Loader;
using Modbus.Client.Bindings;

namespace Modbus.Client.ModulePages
{
    public partial class ModbusDeviceGeneralParametersControl : UserControl,
        IHasAssociatedOnlineHelpTopic
    {
        public ModbusDeviceGeneralParametersControl(IDeviceEditorFrame deviceEditorFrame)
        {
            InitializeComponent();
            _deviceEditorFrame = deviceEditorFrame;

            //Modbusparameter laden
            var loader = new DeviceAdapter();
            loader.AddDeviceBindType(typeof(ModbusClientDeviceBinding));
            loader.AddDeviceBindType(typeof(ModbusClientNX5100Binding));
            loader.AddDeviceBindType(typeof(ModbusMasterDeviceBinding));

            // Each LoadControl call pairs a parameter name with its input control and label, and
            // the loader reports problems through errorProvider.
            _loader = new FormParameterLoader(loader, deviceEditorFrame.Editor, errorProvider, 0);
            _loader.LoadControl("IPAddress", ipIPControl, ipLabel);
            _loader.LoadControl("TcpPort", tcpPortNud, tcpPortLabel);
            _loader.LoadControl("SlaveAddress", slaveAddressNud, slaveAddressLabel);
            _loader.LoadControl("MaximumNumberOfRetries", maximumRetriesNud, maximumRetriesLabel);
            // Only ModbusClientDeviceBinding counts as a client here, so NX5100 and master devices
            // both take the else branch: they get the timeout field but no advanced button.
            if (IsModbusClient)
            {
                communicationTimeoutLabel.Visible = false;
                communicationTimeoutNud.Visible = false;
            }
            else
            {
                _loader.LoadControl("CommunicationTimeOut", communicationTimeoutNud, communicationTimeoutLabel);
                advancedButton.Visible = false;
            }

        }

        private FormParameterLoader _loader;
        private IDeviceEditorFrame _deviceEditorFrame;

        /// <summary>
        /// Compares against the binding type the loader picked from the three types registered in
        /// the constructor.
        /// </summary>
        private bool IsModbusClient => _loader.DeviceBindingType == typeof(ModbusClientDeviceBinding);

        private bool IsModbusMaster => _loader.DeviceBindingType == typeof(ModbusMasterDeviceBinding);

        public void Reload()
        {
            _loader.Reload();
        }

        public void Save()
        {
            _loader.Save(false, false);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "The parameter is being used to represent a method signature.")]
        public bool CanSelectPosition(long position, int length)
        {
            // Only the position is checked; the length is ignored.
            return _loader.CanSelect(position);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "The parameter is being used to represent a method signature.")]
        public void SelectPosition(long position, int length)
        {
            _loader.Select(position);
        }

        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            var helpFile = IsModbusClient
                ? "Veltebex.Hadron.Modbus.Client.chm"
                : "Veltebex.Hadron.Modbus.Master.chm";
            var helpUrl = string.Format(CultureInfo.InvariantCulture, "{0}::/MODBUS Device/General_Parameters.htm", helpFile);
            return helpUrl;
        }

        private void OnAdvancedButtonClick(object sender, EventArgs e)
        {
            // hardware config object
            var metaObject = _deviceEditorFrame.Editor.GetObjectToRead();
            // Opens the parent of the edited object, which holds the hardware configuration for
            // the whole client.
            var metaObj = SystemInstances.ObjectMgr.GetObjectToRead(metaObject.ProjectHandle, metaObject.ParentObjectGuid);
            var hardwareObject = metaObj.Object;

            var deviceAdapter = new DeviceAdapter();
            deviceAdapter.AddDeviceBindType(typeof(ModbusClientBinding));
            // Only the first matching client binding is used.
            var modbusClient = deviceAdapter.LoadDevices(hardwareObject.MetaObject).FirstOrDefault();

            var binding = modbusClient as ModbusClientBinding;
            // isRtu is true only for RtuOverTcp, and the dialog takes it as a constructor
            // argument.
            var isRtu = binding.ConnectionMode == ModbusProtocol.RtuOverTcp;

            var modbusClientDeviceAdvanceSettings = new ModbusClientDeviceAdvancedSettings(_deviceEditorFrame.Editor, isRtu);

            var dialogResult = modbusClientDeviceAdvanceSettings.ShowDialog();
            // Any result other than OK calls Cancel, so edits made in the dialog are kept only on
            // OK.
            if (dialogResult == DialogResult.OK)
            {
                modbusClientDeviceAdvanceSettings.Save();
            }
            else
            {
                modbusClientDeviceAdvanceSettings.Cancel();
            }
        }
    }
}
