/*
 * Defines the single-grid page that ModbusConnectorEditor picks for Id 1026 F003, using category
 * 43121; it follows the server page but has no protocol setting. Reload loads the base values,
 * fills the port control from connector parameter 7 and the disable-mappings control from
 * parameter 3, then calls Save to write them back. Save stores the port in parameter 7 and the
 * disable-mappings value in parameter 10. It also fixes parameter 3's IEC address to %QD followed
 * by that value.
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
    [TypeGuid("{6d25e3b6-968d-4251-b306-6d7fa45452ee}")]
    public class ModbusSlavePage : ModbusCommonPage
    {
        public ModbusSlavePage(IConnectorEditor editor, IDeviceIdentification deviceIdentification)
            : base(editor, new Evsatro.Forms.ModbusPageControl(deviceIdentification.Id))
        {
            SetupSingleGridColumnHeaders(43121, deviceIdentification);

            IDeviceObject dummy = CoDeSysDeviceHelper.CreateDevice(43121.ToString(CultureInfo.InvariantCulture), deviceIdentification.Id, deviceIdentification.Version);
            // The mapping limit comes from a temporary device of the same Id and version, built
            // only to read MaxChildCount.
            InitNumMappings(new ModbusRtuSlaveData(dummy).MaxChildCount);
        }

        public override string PageIdentifier
        {
            get { return "ModbusSlaveParameterEditor"; }
        }

        public override string PageName
        {
            get { return Evsatro.Resources.Strings.ModbusSlavePage_Title; }
        }

        public override void Reload(IConnector connector)
        {
            base.Reload(connector);
            Loading = true;
            IParameter6 parameter = ParameterHelper.GetConnectorParameter(7L, connector);
            PageControl.SetupTcpPort(parameter);

            IParameter6 param = ParameterHelper.GetConnectorParameter(3L, connector);
            PageControl.SetupDisableMappings(param);

            // Save runs while Loading is still true, so the values just loaded are written to
            // parameters 7, 10 and 3 straight away.
            Save(connector);

            Loading = false;
        }

        public override void Save(IConnector connector)
        {
            base.Save(connector);
            ParameterHelper.GetConnectorParameter(7L, connector).Value = PageControl.TcpPortValue;
            ParameterHelper.GetConnectorParameter(10L, connector).Value = PageControl.DisablingMappingsValue;
            IParameter8 param = ParameterHelper.GetConnectorParameter(3L, connector);
            IIoMapping mapping = param.IoMapping;
            // The automatic flag is cleared before the address is set; a disable-mappings value of
            // 5 is written as %QD5.
            mapping.AutomaticIecAddress = false;
            mapping.IecAddress = string.Format(CultureInfo.InvariantCulture, "%QD{0}", PageControl.DisablingMappingsValue);

        }
    }
}
