/*
 * Binds the NX6020 configuration to numbered parameters with the same layout as NX6010. The noise
 * filter and temperature unit sit at 0x61001000 and 0x61001001. Then eight inputs each take three
 * consecutive IDs, here for RTD type, wire configuration and digital filter. Input n begins at
 * 0x61001002 plus 3n, so input 04 begins at 0x61001002 + 12 = 0x6100100E and input 07 ends at
 * 0x61001019. Each property binds the whole parameter via "Value"; SetDeviceBinding only stores
 * the meta object.
 */
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6020), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NX6020ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Shares its IDs with the NX6010 binding but uses FilterEnum, InputTypeRtdEnumExtended and
        /// WireConfigurationEnumReduced. The enum types, not the IDs, tell the two layouts apart.
        /// </summary>
        [ParameterBind(0x61001000, "Value")]
        public FilterEnum NoiseSuppressionFilter { get; set; }

        [ParameterBind(0x61001001, "Value")]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        [ParameterBind(0x61001002, "Value")]
        public InputTypeRtdEnumExtended Input00TypeRtd { get; set; }

        /// <summary>
        /// Wire configuration is the middle slot of each block, at the type ID plus one; for input
        /// 00 that is 0x61001003.
        /// </summary>
        [ParameterBind(0x61001003, "Value")]
        public WireConfigurationEnumReduced Input00WireConfig { get; set; }

        [ParameterBind(0x61001004, "Value")]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        [ParameterBind(0x61001005, "Value")]
        public InputTypeRtdEnumExtended Input01TypeRtd { get; set; }

        [ParameterBind(0x61001006, "Value")]
        public WireConfigurationEnumReduced Input01WireConfig { get; set; }

        [ParameterBind(0x61001007, "Value")]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        [ParameterBind(0x61001008, "Value")]
        public InputTypeRtdEnumExtended Input02TypeRtd { get; set; }

        [ParameterBind(0x61001009, "Value")]
        public WireConfigurationEnumReduced Input02WireConfig { get; set; }

        [ParameterBind(0x6100100A, "Value")]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        [ParameterBind(0x6100100B, "Value")]
        public InputTypeRtdEnumExtended Input03TypeRtd { get; set; }

        [ParameterBind(0x6100100C, "Value")]
        public WireConfigurationEnumReduced Input03WireConfig { get; set; }

        [ParameterBind(0x6100100D, "Value")]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        [ParameterBind(0x6100100E, "Value")]
        public InputTypeRtdEnumExtended Input04TypeRtd { get; set; }

        [ParameterBind(0x6100100F, "Value")]
        public WireConfigurationEnumReduced Input04WireConfig { get; set; }

        [ParameterBind(0x61001010, "Value")]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        [ParameterBind(0x61001011, "Value")]
        public InputTypeRtdEnumExtended Input05TypeRtd { get; set; }

        [ParameterBind(0x61001012, "Value")]
        public WireConfigurationEnumReduced Input05WireConfig { get; set; }

        [ParameterBind(0x61001013, "Value")]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        [ParameterBind(0x61001014, "Value")]
        public InputTypeRtdEnumExtended Input06TypeRtd { get; set; }

        [ParameterBind(0x61001015, "Value")]
        public WireConfigurationEnumReduced Input06WireConfig { get; set; }

        /// <summary>
        /// Input 06's filter at 0x61001016 is the last ID of its block, and input 07's type follows
        /// at 0x61001017.
        /// </summary>
        [ParameterBind(0x61001016, "Value")]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        [ParameterBind(0x61001017, "Value")]
        public InputTypeRtdEnumExtended Input07TypeRtd { get; set; }

        [ParameterBind(0x61001018, "Value")]
        public WireConfigurationEnumReduced Input07WireConfig { get; set; }

        [ParameterBind(0x61001019, "Value")]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding runs.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
