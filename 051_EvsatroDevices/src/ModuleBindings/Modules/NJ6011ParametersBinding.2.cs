/*
 * Exposes the NJ6011 thermocouple module settings as properties that export and import move
 * through files named "NJ6011_Parameters", each tied to one connector parameter id. Two
 * module-wide settings, the noise suppression filter and the temperature unit, take the first two
 * ids. Each of the four inputs then has three settings of its own: type, digital filter and
 * cold-junction compensation setting. The properties only store values; reading and writing the
 * device is left to the binding layer.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// Applies to NJ6011 devices on the Nexto.CYTATRO connector, and adds the common export fields
    /// through ExportExtraCommonFields.
    /// </summary>
    [DeviceBind(typeof(NJ6011), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ6011_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ6011ParametersBinding : IDeviceBinding
    {

        //Parameter 1 Module parameters
        [Exportable]
        [ParameterBind(0x61001000, "Value")]
        public FilterEnumReduced NoiseSuppressionFilter
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001001, "Value")]
        public TemperatureUnitEnum TemperatureUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Per-input ids start after the two module settings and advance by three, so input n
        /// begins at 0x61001002 + 3n; input 03 therefore starts at 0x6100100B and ends at
        /// 0x6100100D.
        /// </summary>
        [Exportable]
        [ParameterBind(0x61001002, "Value")]
        public InputTypeThermocopleEnum Input00Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001003, "Value")]
        public DigitalFilterThermocoupleEnum Input00DigitalFilter
        {
            get;
            set;
        }

        /// <summary>
        /// Cold-junction compensation for input 00 is switched on or off through the shared
        /// enabled/disabled enum.
        /// </summary>
        [Exportable]
        [ParameterBind(0x61001004, "Value")]
        public EnabledDisabledEnum Input00CJCConfig
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001005, "Value")]
        public InputTypeThermocopleEnum Input01Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001006, "Value")]
        public DigitalFilterThermocoupleEnum Input01DigitalFilter
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001007, "Value")]
        public EnabledDisabledEnum Input01CJCConfig
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001008, "Value")]
        public InputTypeThermocopleEnum Input02Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x61001009, "Value")]
        public DigitalFilterThermocoupleEnum Input02DigitalFilter
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x6100100A, "Value")]
        public EnabledDisabledEnum Input02CJCConfig
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x6100100B, "Value")]
        public InputTypeThermocopleEnum Input03Type
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x6100100C, "Value")]
        public DigitalFilterThermocoupleEnum Input03DigitalFilter
        {
            get;
            set;
        }

        [Exportable]
        [ParameterBind(0x6100100D, "Value")]
        public EnabledDisabledEnum Input03CJCConfig
        {
            get;
            set;
        }


        #region Properties

        /// <summary>
        /// Set only through SetDeviceBinding and null before that call.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Only stores the device object for the binding layer; no parameter is touched here.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }
}
