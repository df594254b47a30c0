/*
 * Holds the parameters of an NJ6010 module as typed properties, each bound to a numeric parameter
 * id with the "Value" path, plus the IMetaObject set through SetDeviceBinding. Two module-wide
 * settings, noise filter and temperature unit, come first, followed by three settings for each of
 * eight inputs. Unlike NJ6000, the ids run without gaps from 1627394048 to 1627394073.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using _3S.ElreVia.Core.Objects;
    using DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Devices.ShapeControllers.Modules;

    [DeviceBind(typeof(NJ6010), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NJ6010ParametersBinding : IDeviceBinding
    {
        #region Pubic properties
        /// <summary>
        /// Uses the reduced filter enum, where NJ6000 uses the extended one and NJ6020 the plain
        /// one.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        public FilterEnumReduced NoiseSuppressionFilter { get; set; }
        /// <summary>
        /// Shared by all eight inputs; NJ6020 binds its own temperature unit to the same id,
        /// 1627394049.
        /// </summary>
        [ParameterBind(1627394049, "Value")]
        public TemperatureUnitEnum TemperatureUnit { get; set; }
        /// <summary>
        /// Input n's type id is 1627394050 + 3 × n, with its digital filter at +1 and its CJC
        /// setting at +2; for Input07 that gives 1627394071, 1627394072 and 1627394073.
        /// </summary>
        [ParameterBind(1627394050, "Value")]
        public InputTypeThermocopleEnum Input00Type { get; set; }
        [ParameterBind(1627394051, "Value")]
        public DigitalFilterThermocoupleEnum Input00DigitalFilter { get; set; }
        /// <summary>
        /// An enabled/disabled flag for each input, always the last id of that input's three-id
        /// group.
        /// </summary>
        [ParameterBind(1627394052, "Value")]
        public EnabledDisabledEnum Input00CJCConfig { get; set; }
        [ParameterBind(1627394053, "Value")]
        public InputTypeThermocopleEnum Input01Type { get; set; }
        [ParameterBind(1627394054, "Value")]
        public DigitalFilterThermocoupleEnum Input01DigitalFilter { get; set; }
        [ParameterBind(1627394055, "Value")]
        public EnabledDisabledEnum Input01CJCConfig { get; set; }
        [ParameterBind(1627394056, "Value")]
        public InputTypeThermocopleEnum Input02Type { get; set; }
        [ParameterBind(1627394057, "Value")]
        public DigitalFilterThermocoupleEnum Input02DigitalFilter { get; set; }
        [ParameterBind(1627394058, "Value")]
        public EnabledDisabledEnum Input02CJCConfig { get; set; }
        [ParameterBind(1627394059, "Value")]
        public InputTypeThermocopleEnum Input03Type { get; set; }
        [ParameterBind(1627394060, "Value")]
        public DigitalFilterThermocoupleEnum Input03DigitalFilter { get; set; }
        [ParameterBind(1627394061, "Value")]
        public EnabledDisabledEnum Input03CJCConfig { get; set; }
        [ParameterBind(1627394062, "Value")]
        public InputTypeThermocopleEnum Input04Type { get; set; }
        [ParameterBind(1627394063, "Value")]
        public DigitalFilterThermocoupleEnum Input04DigitalFilter { get; set; }
        [ParameterBind(1627394064, "Value")]
        public EnabledDisabledEnum Input04CJCConfig { get; set; }
        [ParameterBind(1627394065, "Value")]
        public InputTypeThermocopleEnum Input05Type { get; set; }
        [ParameterBind(1627394066, "Value")]
        public DigitalFilterThermocoupleEnum Input05DigitalFilter { get; set; }
        [ParameterBind(1627394067, "Value")]
        public EnabledDisabledEnum Input05CJCConfig { get; set; }
        [ParameterBind(1627394068, "Value")]
        public InputTypeThermocopleEnum Input06Type { get; set; }
        [ParameterBind(1627394069, "Value")]
        public DigitalFilterThermocoupleEnum Input06DigitalFilter { get; set; }
        [ParameterBind(1627394070, "Value")]
        public EnabledDisabledEnum Input06CJCConfig { get; set; }
        [ParameterBind(1627394071, "Value")]
        public InputTypeThermocopleEnum Input07Type { get; set; }
        [ParameterBind(1627394072, "Value")]
        public DigitalFilterThermocoupleEnum Input07DigitalFilter { get; set; }
        [ParameterBind(1627394073, "Value")]
        public EnabledDisabledEnum Input07CJCConfig { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// Overwrites any meta object stored by an earlier call.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        #endregion
    }
}
