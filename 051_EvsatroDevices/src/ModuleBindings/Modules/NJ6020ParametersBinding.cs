/*
 * Holds the parameters of an NJ6020 module as typed properties bound to numeric parameter ids with
 * the "Value" path, and keeps the IMetaObject passed to SetDeviceBinding. The layout matches
 * NJ6010: two module-wide settings, then three for each of eight inputs, over the same unbroken
 * ids 1627394048 to 1627394073. Only the property types differ, so the same id can carry a
 * different enum here than it does in NJ6010.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using _3S.ElreVia.Core.Objects;
    using DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Devices.ShapeControllers.Modules;

    [DeviceBind(typeof(NJ6020), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NJ6020ParametersBinding : IDeviceBinding
    {
        #region Pubic properties
        /// <summary>
        /// Uses the plain FilterEnum, unlike the reduced and extended variants in the sibling
        /// bindings.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        public FilterEnum NoiseSuppressionFilter { get; set; }
        [ParameterBind(1627394049, "Value")]
        public TemperatureUnitEnum TemperatureUnit { get; set; }
        /// <summary>
        /// Input n's group starts at 1627394050 + 3 × n, with RTD type at +0, wire configuration at
        /// +1 and digital filter at +2; Input03 therefore spans 1627394059 to 1627394061.
        /// </summary>
        [ParameterBind(1627394050, "Value")]
        public InputTypeRtdEnumNextoJet Input00TypeRtd { get; set; }
        [ParameterBind(1627394051, "Value")]
        public WireConfigurationEnumReduced Input00WireConfig { get; set; }
        /// <summary>
        /// Uses the same DigitalFilterEnum as NJ6000, not the thermocouple variant used by NJ6010.
        /// </summary>
        [ParameterBind(1627394052, "Value")]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }
        [ParameterBind(1627394053, "Value")]
        public InputTypeRtdEnumNextoJet Input01TypeRtd { get; set; }
        [ParameterBind(1627394054, "Value")]
        public WireConfigurationEnumReduced Input01WireConfig { get; set; }
        [ParameterBind(1627394055, "Value")]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }
        [ParameterBind(1627394056, "Value")]
        public InputTypeRtdEnumNextoJet Input02TypeRtd { get; set; }
        [ParameterBind(1627394057, "Value")]
        public WireConfigurationEnumReduced Input02WireConfig { get; set; }
        [ParameterBind(1627394058, "Value")]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }
        [ParameterBind(1627394059, "Value")]
        public InputTypeRtdEnumNextoJet Input03TypeRtd { get; set; }
        [ParameterBind(1627394060, "Value")]
        public WireConfigurationEnumReduced Input03WireConfig { get; set; }
        [ParameterBind(1627394061, "Value")]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }
        [ParameterBind(1627394062, "Value")]
        public InputTypeRtdEnumNextoJet Input04TypeRtd { get; set; }
        [ParameterBind(1627394063, "Value")]
        public WireConfigurationEnumReduced Input04WireConfig { get; set; }
        [ParameterBind(1627394064, "Value")]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }
        [ParameterBind(1627394065, "Value")]
        public InputTypeRtdEnumNextoJet Input05TypeRtd { get; set; }
        [ParameterBind(1627394066, "Value")]
        public WireConfigurationEnumReduced Input05WireConfig { get; set; }
        [ParameterBind(1627394067, "Value")]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }
        [ParameterBind(1627394068, "Value")]
        public InputTypeRtdEnumNextoJet Input06TypeRtd { get; set; }
        [ParameterBind(1627394069, "Value")]
        public WireConfigurationEnumReduced Input06WireConfig { get; set; }
        [ParameterBind(1627394070, "Value")]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }
        [ParameterBind(1627394071, "Value")]
        public InputTypeRtdEnumNextoJet Input07TypeRtd { get; set; }
        [ParameterBind(1627394072, "Value")]
        public WireConfigurationEnumReduced Input07WireConfig { get; set; }
        [ParameterBind(1627394073, "Value")]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }
        /// <summary>
        /// Null until SetDeviceBinding runs; in the code shown, only that method assigns it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// Stores the reference without checks; a repeated call replaces it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        #endregion
    }
}
