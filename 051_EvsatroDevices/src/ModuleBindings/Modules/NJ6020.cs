/*
 * Binds the NJ6020 module through a mapping binding with a constant IsDigital and a parameter
 * binding whose exportable properties are each tied to a numeric parameter id. Unlike NJ6000, the
 * parameter ids here are consecutive: two shared settings come first, followed by three ids per
 * input. Both classes carry the same DeviceBind and ConnectorBind attributes and differ only in
 * role and export name.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// The IOMappingBind below takes 8 as its second argument, against 16 for NJ6000 and 4 for
    /// NJ6100; its first argument matches NJ6000.
    /// </summary>
    [DeviceBind(typeof(NJ6020), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(33554434, 8)]
    [DeviceExportable("NJ6020_Mappings", true)]
    public class NJ6020MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// This is a constant false, identical to the NJ6000 and NJ6100 mapping bindings.
        /// </summary>
        public bool IsDigital => false;
    }

    [DeviceBind(typeof(NJ6020), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ6020_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ6020ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// This uses the same id as NJ6000's NoiseSuppressionFilter, but is typed as FilterEnum
        /// rather than FilterEnumExtended.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        [Exportable]
        public FilterEnum NoiseSuppressionFilter { get; set; }

        /// <summary>
        /// On NJ6000, id 1627394049 is Input00Type, but here it binds the temperature unit, so an
        /// id only has meaning together with the device type in DeviceBind.
        /// </summary>
        [ParameterBind(1627394049, "Value")]
        [Exportable]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// Input n uses three consecutive ids starting at 1627394050 + 3n, in the order TypeRtd,
        /// WireConfig, DigitalFilter. For example, input 05 covers 1627394050 + 15 = 1627394065
        /// through 1627394067.
        /// </summary>
        [ParameterBind(1627394050, "Value")]
        [Exportable]
        public InputTypeRtdEnumNextoJet Input00TypeRtd { get; set; }

        [ParameterBind(1627394051, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input00WireConfig { get; set; }

        [ParameterBind(1627394052, "Value")]
        [Exportable]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        [ParameterBind(1627394053, "Value")]
        [Exportable]
        public InputTypeRtdEnumNextoJet Input01TypeRtd { get; set; }

        [ParameterBind(1627394054, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input01WireConfig { get; set; }

        [ParameterBind(1627394055, "Value")]
        [Exportable]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        [ParameterBind(1627394056, "Value")]
        [Exportable]
        public InputTypeRtdEnumNextoJet Input02TypeRtd { get; set; }

        [ParameterBind(1627394057, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input02WireConfig { get; set; }

        [ParameterBind(1627394058, "Value")]
        [Exportable]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        [ParameterBind(1627394059, "Value")]
        [Exportable]
        public InputTypeRtdEnumNextoJet Input03TypeRtd { get; set; }

        [ParameterBind(1627394060, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input03WireConfig { get; set; }

        [ParameterBind(1627394061, "Value")]
        [Exportable]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        [ParameterBind(1627394062, "Value")]
        [Exportable]
        public InputTypeRtdEnumNextoJet Input04TypeRtd { get; set; }

        [ParameterBind(1627394063, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input04WireConfig { get; set; }

        [ParameterBind(1627394064, "Value")]
        [Exportable]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        [ParameterBind(1627394065, "Value")]
        [Exportable]
        public InputTypeRtdEnumNextoJet Input05TypeRtd { get; set; }

        [ParameterBind(1627394066, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input05WireConfig { get; set; }

        [ParameterBind(1627394067, "Value")]
        [Exportable]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        [ParameterBind(1627394068, "Value")]
        [Exportable]
        public InputTypeRtdEnumNextoJet Input06TypeRtd { get; set; }

        [ParameterBind(1627394069, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input06WireConfig { get; set; }

        [ParameterBind(1627394070, "Value")]
        [Exportable]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        [ParameterBind(1627394071, "Value")]
        [Exportable]
        public InputTypeRtdEnumNextoJet Input07TypeRtd { get; set; }

        /// <summary>
        /// Input 07 starts at 1627394050 + 21 = 1627394071, so its block ends at 1627394073 with
        /// the filter below, which is the highest id in this class.
        /// </summary>
        [ParameterBind(1627394072, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input07WireConfig { get; set; }

        [ParameterBind(1627394073, "Value")]
        [Exportable]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        /// <summary>
        /// This is assigned only by SetDeviceBinding through the private setter, and it is null
        /// before that call.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This stores whatever object is passed, with no null check, and overwrites any value set
        /// before.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
