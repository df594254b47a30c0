namespace Evsatro.Devices.ModuleBindings.Modules
{
    using _3S.ElreVia.Core.Objects;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;
    using Enums;
    using ShapeControllers.Modules;

    /// <summary>
    /// This is the NX6010 parameters.
    /// </summary>
    [DeviceBind(typeof(NX6010), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX6010_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX6010ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Gets or sets the noise suppression filter.
        /// </summary>
        [ParameterBind(0x61001000L, "Value")]
        [Exportable]
        public FilterEnumReduced NoiseSuppressionFilter { get; set; }

        /// <summary>
        /// Gets or sets the temperature unit.
        /// </summary>
        [ParameterBind(0x61001001L, "Value")]
        [Exportable]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// Gets or sets the input 00 type.
        /// </summary>
        [ParameterBind(0x61001002L, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input00Type { get; set; }

        /// <summary>
        /// Gets or sets the input 00 digital filter.
        /// </summary>
        [ParameterBind(0x61001003L, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input00DigitalFilter { get; set; }

        /// <summary>
        /// Gets or sets the input 00 CJC configuration.
        /// </summary>
        [ParameterBind(0x61001004L, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input00CJCConfig { get; set; }

        /// <summary>
        /// Gets or sets the input 01 type.
        /// </summary>
        [ParameterBind(0x61001005L, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input01Type { get; set; }

        /// <summary>
        /// Gets or sets the input 01 digital filter.
        /// </summary>
        [ParameterBind(0x61001006L, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input01DigitalFilter { get; set; }

        /// <summary>
        /// Gets or sets the input 01 CJC configuration.
        /// </summary>
        [ParameterBind(0x61001007L, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input01CJCConfig { get; set; }

        /// <summary>
        /// Gets or sets the input 02 type.
        /// </summary>
        [ParameterBind(0x61001008L, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input02Type { get; set; }

        /// <summary>
        /// Gets or sets the input 02 digital filter.
        /// </summary>
        [ParameterBind(0x61001009L, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input02DigitalFilter { get; set; }

        /// <summary>
        /// Gets or sets the input 02 CJC configuration.
        /// </summary>
        [ParameterBind(0x6100100AL, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input02CJCConfig { get; set; }

        /// <summary>
        /// Gets or sets the input 03 type.
        /// </summary>
        [ParameterBind(0x6100100BL, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input03Type { get; set; }

        /// <summary>
        /// Gets or sets the input 03 digital filter.
        /// </summary>
        [ParameterBind(0x6100100CL, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input03DigitalFilter { get; set; }

        /// <summary>
        /// Gets or sets the input 03 CJC configuration.
        /// </summary>
        [ParameterBind(0x6100100DL, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input03CJCConfig { get; set; }

        /// <summary>
        /// Gets or sets the input 04 type.
        /// </summary>
        [ParameterBind(0x6100100EL, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input04Type { get; set; }

        /// <summary>
        /// Gets or sets the input 04 digital filter.
        /// </summary>
        [ParameterBind(0x6100100FL, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input04DigitalFilter { get; set; }

        /// <summary>
        /// Gets or sets the input 04 CJC configuration.
        /// </summary>
        [ParameterBind(0x61001010L, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input04CJCConfig { get; set; }

        /// <summary>
        /// Gets or sets the input 05 type.
        /// </summary>
        [ParameterBind(0x61001011L, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input05Type { get; set; }

        /// <summary>
        /// Gets or sets the input 05 digital filter.
        /// </summary>
        [ParameterBind(0x61001012L, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input05DigitalFilter { get; set; }

        /// <summary>
        /// Gets or sets the input 05 CJC configuration.
        /// </summary>
        [ParameterBind(0x61001013L, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input05CJCConfig { get; set; }

        /// <summary>
        /// Gets or sets the input 06 type.
        /// </summary>
        [ParameterBind(0x61001014L, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input06Type { get; set; }

        /// <summary>
        /// Gets or sets the input 06 digital filter.
        /// </summary>
        [ParameterBind(0x61001015L, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input06DigitalFilter { get; set; }

        /// <summary>
        /// Gets or sets the input 06 CJC configuration.
        /// </summary>
        [ParameterBind(0x61001016L, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input06CJCConfig { get; set; }

        /// <summary>
        /// Gets or sets the input 07 type.
        /// </summary>
        [ParameterBind(0x61001017L, "Value")]
        [Exportable]
        public InputTypeThermocopleEnum Input07Type { get; set; }

        /// <summary>
        /// Gets or sets the input 07 digital filter.
        /// </summary>
        [ParameterBind(0x61001018L, "Value")]
        [Exportable]
        public DigitalFilterThermocoupleEnum Input07DigitalFilter { get; set; }

        /// <summary>
        /// Gets or sets the input 07 CJC configuration.
        /// </summary>
        [ParameterBind(0x61001019L, "Value")]
        [Exportable]
        public EnabledDisabledEnum Input07CJCConfig { get; set; }

        /// <summary>
        /// Gets the meta object.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Sets the device binding.
        /// </summary>
        /// <param name="metaObject">The meta object of the device.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The binding keeps the meta object it is given and does no other work here.
            this.MetaObject = metaObject;
        }
    }
}
