/*
 * Binds NJ6010 settings to enum-typed properties for the Nexto.CYTATRO connector, exported as
 * NJ6010_Parameters. Two module-wide parameters come first. Eight inputs then take three
 * consecutive parameters each: type, digital filter and CJC setting. The numbers run without gaps
 * from 1627394048 to 1627394073. Each property binds a whole value, and SetDeviceBinding only
 * keeps the meta object.
 */
using _3S.ElreVia.Core.Objects;

using CodeBase.DeviceBinding;

using ImportExport.Attributes;

using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ6010),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ6010_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ6010ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Module-wide settings use the first two parameter numbers, before any per-input block.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        [Exportable]
        public FilterEnumReduced NoiseSuppressionFilter { get; set; }

        [ParameterBind(1627394049, "Value")]
        [Exportable]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// The block for input n starts at 1627394050 + 3n: the type at the start, the digital
        /// filter at +1 and the CJC setting at +2.
        /// </summary>
        [ParameterBind(1627394050, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input00Type { get; set; }

        [ParameterBind(1627394051, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input00DigitalFilter { get; set; }

        [ParameterBind(1627394052, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input00CJCConfig { get; set; }

        [ParameterBind(1627394053, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input01Type { get; set; }

        [ParameterBind(1627394054, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input01DigitalFilter { get; set; }

        [ParameterBind(1627394055, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input01CJCConfig { get; set; }

        [ParameterBind(1627394056, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input02Type { get; set; }

        [ParameterBind(1627394057, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input02DigitalFilter { get; set; }

        [ParameterBind(1627394058, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input02CJCConfig { get; set; }

        [ParameterBind(1627394059, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input03Type { get; set; }

        [ParameterBind(1627394060, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input03DigitalFilter { get; set; }

        [ParameterBind(1627394061, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input03CJCConfig { get; set; }

        /// <summary>
        /// Input 4 check: 1627394050 + 3·4 = 1627394062 for the type, 1627394063 for the filter and
        /// 1627394064 for the CJC setting.
        /// </summary>
        [ParameterBind(1627394062, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input04Type { get; set; }

        [ParameterBind(1627394063, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input04DigitalFilter { get; set; }

        [ParameterBind(1627394064, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input04CJCConfig { get; set; }

        [ParameterBind(1627394065, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input05Type { get; set; }

        [ParameterBind(1627394066, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input05DigitalFilter { get; set; }

        [ParameterBind(1627394067, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input05CJCConfig { get; set; }

        [ParameterBind(1627394068, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input06Type { get; set; }

        [ParameterBind(1627394069, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input06DigitalFilter { get; set; }

        [ParameterBind(1627394070, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input06CJCConfig { get; set; }

        /// <summary>
        /// Last block: 1627394050 + 3·7 = 1627394071, so Input07CJCConfig at 1627394073 is the
        /// highest number bound.
        /// </summary>
        [ParameterBind(1627394071, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input07Type { get; set; }

        [ParameterBind(1627394072, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input07DigitalFilter { get; set; }

        [ParameterBind(1627394073, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input07CJCConfig { get; set; }

        /// <summary>
        /// Stays null until SetDeviceBinding is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Overwrites the stored meta object with the argument, null included, and changes nothing
        /// else.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
