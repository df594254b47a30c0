/*
 * Maps the NX6010 configuration onto numbered parameters. Two module-wide settings come first, at
 * 0x61001000 and 0x61001001. Then eight inputs each take three consecutive IDs, for type, digital
 * filter and CJC setting. Input n's type is at 0x61001002 plus 3n, its filter at that plus one and
 * its CJC setting at that plus two. Input 07 therefore starts at 0x61001002 + 21 = 0x61001017, and
 * the block ends at 0x61001019. Every property binds the whole parameter through "Value", and
 * SetDeviceBinding only records the meta object.
 */
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6010), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NX6010ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Uses FilterEnumReduced, while the NX6014 and NX6020 bindings use FilterEnumExtended and
        /// FilterEnum for the same ID 0x61001000.
        /// </summary>
        [ParameterBind(0x61001000, "Value")]
        public FilterEnumReduced NoiseSuppressionFilter { get; set; }

        [ParameterBind(0x61001001, "Value")]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// The stride of three per input is fixed by the literal IDs below. Adding a setting to
        /// each input would mean renumbering every later ID in this class.
        /// </summary>
        [ParameterBind(0x61001002, "Value")]
        public InputTypeThermocopleEnum Input00Type { get; set; }

        [ParameterBind(0x61001003, "Value")]
        public DigitalFilterThermocoupleEnum Input00DigitalFilter { get; set; }

        [ParameterBind(0x61001004, "Value")]
        public EnabledDisabledEnum Input00CJCConfig { get; set; }

        [ParameterBind(0x61001005, "Value")]
        public InputTypeThermocopleEnum Input01Type { get; set; }

        [ParameterBind(0x61001006, "Value")]
        public DigitalFilterThermocoupleEnum Input01DigitalFilter { get; set; }

        [ParameterBind(0x61001007, "Value")]
        public EnabledDisabledEnum Input01CJCConfig { get; set; }

        [ParameterBind(0x61001008, "Value")]
        public InputTypeThermocopleEnum Input02Type { get; set; }

        [ParameterBind(0x61001009, "Value")]
        public DigitalFilterThermocoupleEnum Input02DigitalFilter { get; set; }

        /// <summary>
        /// Example of one block: input 02 spans 0x61001008 to 0x6100100A.
        /// </summary>
        [ParameterBind(0x6100100A, "Value")]
        public EnabledDisabledEnum Input02CJCConfig { get; set; }

        [ParameterBind(0x6100100B, "Value")]
        public InputTypeThermocopleEnum Input03Type { get; set; }

        [ParameterBind(0x6100100C, "Value")]
        public DigitalFilterThermocoupleEnum Input03DigitalFilter { get; set; }

        [ParameterBind(0x6100100D, "Value")]
        public EnabledDisabledEnum Input03CJCConfig { get; set; }

        [ParameterBind(0x6100100E, "Value")]
        public InputTypeThermocopleEnum Input04Type { get; set; }

        [ParameterBind(0x6100100F, "Value")]
        public DigitalFilterThermocoupleEnum Input04DigitalFilter { get; set; }

        [ParameterBind(0x61001010, "Value")]
        public EnabledDisabledEnum Input04CJCConfig { get; set; }

        [ParameterBind(0x61001011, "Value")]
        public InputTypeThermocopleEnum Input05Type { get; set; }

        [ParameterBind(0x61001012, "Value")]
        public DigitalFilterThermocoupleEnum Input05DigitalFilter { get; set; }

        [ParameterBind(0x61001013, "Value")]
        public EnabledDisabledEnum Input05CJCConfig { get; set; }

        [ParameterBind(0x61001014, "Value")]
        public InputTypeThermocopleEnum Input06Type { get; set; }

        [ParameterBind(0x61001015, "Value")]
        public DigitalFilterThermocoupleEnum Input06DigitalFilter { get; set; }

        [ParameterBind(0x61001016, "Value")]
        public EnabledDisabledEnum Input06CJCConfig { get; set; }

        [ParameterBind(0x61001017, "Value")]
        public InputTypeThermocopleEnum Input07Type { get; set; }

        [ParameterBind(0x61001018, "Value")]
        public DigitalFilterThermocoupleEnum Input07DigitalFilter { get; set; }

        [ParameterBind(0x61001019, "Value")]
        public EnabledDisabledEnum Input07CJCConfig { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding runs.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }
    }
}
