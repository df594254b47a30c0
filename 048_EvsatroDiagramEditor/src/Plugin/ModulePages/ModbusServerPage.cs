/*
 * Defines the single-grid page that ModbusConnectorEditor picks for Id 1026 F001, using category
 * 43111, and reads its mapping limit from a temporary device. Reload loads the base values, then
 * the TCP port from connector parameter 5, the disable-mappings setting from parameter 3 and the
 * protocol from parameter 4. It finishes by calling Save, so the connector holds what the controls
 * show. Save writes those values back and also copies the disable-mappings value into parameter
 * 10.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using System.Globalization;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    [TypeGuid("{500f8c2f-0d38-4ec6-a582-3d4382e3497b}")]
    public class ModbusServerPage : ModbusCommonPage
    {
        public ModbusServerPage(IConnectorEditor editor, IDeviceIdentification deviceIdentification)
            : base(editor, new Evsatro.Forms.ModbusPageControl(deviceIdentification.Id))
        {
            // Headers are set up before the mapping count is initialised from the temporary
            // device.
            SetupSingleGridColumnHeaders(43111, deviceIdentification);

            IDeviceObject dummy = CoDeSysDeviceHelper.CreateDevice(43111.ToString(CultureInfo.InvariantCulture), deviceIdentification.Id, deviceIdentification.Version);
            InitNumMappings(new ModbusTcpServerData(dummy).MaxChildCount);
        }

        public override string PageIdentifier
        {
            get { return "ModbusServerParameterEditor"; }
        }

        public override string PageName
        {
            get { return Evsatro.Resources.Strings.ModbusServerPage_Title; }
        }

        public override void Reload(IConnector connector)
        {
            base.Reload(connector);
            Loading = true;
            IParameter6 parameter = ParameterHelper.GetConnectorParameter(5L, connector);
            PageControl.SetupTcpPort(parameter);

            IParameter6 param = ParameterHelper.GetConnectorParameter(3L, connector);
            PageControl.SetupDisableMappings(param);

            IParameter6 params2 = ParameterHelper.GetConnectorParameter(4L, connector);
            PageControl.SetupProtocol(params2);

            Save(connector);

            Loading = false;
        }

        public override void Save(IConnector connector)
        {
            base.Save(connector);
            ParameterHelper.GetConnectorParameter(5L, connector).Value = PageControl.TcpPortValue;
            ParameterHelper.GetConnectorParameter(10L, connector).Value = PageControl.DisablingMappingsValue;
            IParameter8 param = ParameterHelper.GetConnectorParameter(3L, connector);
            IIoMapping mapping = param.IoMapping;
            // The automatic IEC address is switched off and the address is fixed to %QD followed
            // by the disable-mappings value, formatted with the invariant culture; a value of 12
            // gives %QD12.
            mapping.AutomaticIecAddress = false;
            mapping.IecAddress = string.Format(CultureInfo.InvariantCulture, "%QD{0}", PageControl.DisablingMappingsValue);
            ParameterHelper.GetConnectorParameter(4L, connector).Value = PageControl.ProtocolValue;
        }
    }
}
