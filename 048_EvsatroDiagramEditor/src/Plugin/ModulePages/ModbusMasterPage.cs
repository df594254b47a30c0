/*
 * Defines the editor page that ModbusConnectorEditor picks for Id 1026 F004, using category 43122
 * and the two-grid Modbus base page. The constructor builds a temporary device to read its maximum
 * child count and uses that count as the mapping grid's add limit. It then configures column
 * headers for both grids. Header setup also creates the two temporary modules that the shared base
 * setup reads, so SetupCommonMultiGridColumnHeaders has to run last.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using System.Globalization;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Forms;
using Evsatro.Forms.Grids;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    [TypeGuid("{319d6d15-09ea-4236-90c4-8281870a4b53}")]
    public class ModbusMasterPage : ModbusMultigridCommonPage
    {
        private const int ParameterCommTimeout = 1;
        private const int ParameterCommDisable = 2;
        private const int ParameterNumRetries = 3;

        public ModbusMasterPage(IConnectorEditor editor, IDeviceIdentification deviceIdentification)
            : base(editor, deviceIdentification.Id)
        {
            IDeviceObject dummy = CoDeSysDeviceHelper.CreateDevice(43122.ToString(CultureInfo.InvariantCulture),
                deviceIdentification.Id, deviceIdentification.Version);
            // The limit is read from a temporary device of the same Id and version, not from any
            // device in the edited project.
            PageControl.MappingGridConfig.AlwaysAllowAddMaximum = new ModbusRtuMasterData(dummy).MaxChildCount;
            SetupMultiGridColumnHeaders(43122, deviceIdentification);  
        }

        public override string PageIdentifier
        {
            get { return "ModbusMasterParameterEditor"; }
        }

        public override string PageName
        {
            get { return Strings.ModbusMasterPage_Title; }
        }

        /// <summary>
        /// Gives the device grid eight columns and the mapping grid three. It then loads header
        /// names for the device grid from the module created with last argument "0", and for the
        /// mapping grid from the one created with "4". Creating _dummyDeviceModule here is what
        /// lets SetupCommonMultiGridColumnHeaders pick a data class and set the mapping count.
        /// </summary>
        private void SetupMultiGridColumnHeaders(int category, IDeviceIdentification deviceIdentification)
        {
            ModbusPageControl control = Control as ModbusPageControl;
            IMappingGridConfig topGridConfig = control.DeviceMappingGridConfig;

            topGridConfig.AddColumn(new ParameterColumn(1L, string.Empty));
            topGridConfig.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnType, ParameterColumn.GetDeviceNameColumnValue));
            topGridConfig.AddColumn(new ParameterColumn(3L, ParameterColumn.GetColumnValueOrEmpty));
            topGridConfig.AddColumn(new ParameterColumn(4L, ParameterColumn.GetColumnValueOrEmpty));
            topGridConfig.AddColumn(new ParameterColumn(5L, ParameterColumn.GetIecVarColumnValueOrEmpty));
            topGridConfig.AddColumn(new ParameterColumn(6L, ParameterColumn.GetColumnValueOrEmpty));
            topGridConfig.AddColumn(new ParameterColumn(7L, ParameterColumn.GetColumnValueOrEmpty));
            topGridConfig.AddColumn(new ParameterColumn(8L, ParameterColumn.GetIecVarColumnValueOrEmpty));

            IMappingGridConfig tabGridConfig = control.MappingGridConfig;

            tabGridConfig.AddColumn(new ParameterColumn(tabGridConfig));
            tabGridConfig.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnName, ParameterColumn.GetInstanceNameColumnValue));
            tabGridConfig.AddColumn(new ParameterColumn(0L));

            _dummyDeviceModule = CoDeSysDeviceHelper.CreateModule(category.ToString(CultureInfo.InvariantCulture), deviceIdentification.Id, deviceIdentification.Version, "4");
            _dummyModule = CoDeSysDeviceHelper.CreateModule(category.ToString(CultureInfo.InvariantCulture), deviceIdentification.Id, deviceIdentification.Version, "0");

            topGridConfig.LoadHeaderNames(_dummyModule.Connectors[0]);

            tabGridConfig.LoadHeaderNames(_dummyDeviceModule.Connectors[0]);

            SetupCommonMultiGridColumnHeaders();
        }
    }
}
