/*
 * Exposes the NX6020 module's settings as typed properties for export and import. Each property is
 * tied by ParameterBind to one device parameter id and its "Value" member. The ids run
 * consecutively from 0x61001000 to 0x61001019: two module-wide settings come first, then three per
 * input for eight inputs. The export also carries the extra fields of ExportExtraCommonFields. The
 * device's meta object is kept only through SetDeviceBinding.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using _3S.ElreVia.Core.Objects;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;
    using Enums;
    using ShapeControllers.Modules;

    /// <summary>
    /// ExportExtraCommonFields adds one extra field, StartDiagAddressQ, to this export.
    /// </summary>
    [DeviceBind(typeof(NX6020), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX6020_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX6020ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Uses the same id as the NX6010 filter, but typed as FilterEnum rather than
        /// FilterEnumReduced.
        /// </summary>
        [ParameterBind(0x61001000L, "Value")]
        [Exportable]
        public FilterEnum NoiseSuppressionFilter { get; set; }

        [ParameterBind(0x61001001L, "Value")]
        [Exportable]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// Each input takes a block of three ids, in the order type, wire configuration and digital
        /// filter. Input n starts at 0x61001002 + 3n, so input 03 starts at 0x6100100B.
        /// </summary>
        [ParameterBind(0x61001002L, "Value")]
        [Exportable]
        public InputTypeRtdEnumExtended Input00TypeRtd { get; set; }

        [ParameterBind(0x61001003L, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input00WireConfig { get; set; }

        [ParameterBind(0x61001004L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        /// <summary>
        /// Input 01's block begins at 0x61001005, which is 0x61001002 + 3.
        /// </summary>
        [ParameterBind(0x61001005L, "Value")]
        [Exportable]
        public InputTypeRtdEnumExtended Input01TypeRtd { get; set; }

        [ParameterBind(0x61001006L, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input01WireConfig { get; set; }

        [ParameterBind(0x61001007L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        [ParameterBind(0x61001008L, "Value")]
        [Exportable]
        public InputTypeRtdEnumExtended Input02TypeRtd { get; set; }

        [ParameterBind(0x61001009L, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input02WireConfig { get; set; }

        [ParameterBind(0x6100100AL, "Value")]
        [Exportable]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        [ParameterBind(0x6100100BL, "Value")]
        [Exportable]
        public InputTypeRtdEnumExtended Input03TypeRtd { get; set; }

        [ParameterBind(0x6100100CL, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input03WireConfig { get; set; }

        [ParameterBind(0x6100100DL, "Value")]
        [Exportable]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        [ParameterBind(0x6100100EL, "Value")]
        [Exportable]
        public InputTypeRtdEnumExtended Input04TypeRtd { get; set; }

        [ParameterBind(0x6100100FL, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input04WireConfig { get; set; }

        [ParameterBind(0x61001010L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        [ParameterBind(0x61001011L, "Value")]
        [Exportable]
        public InputTypeRtdEnumExtended Input05TypeRtd { get; set; }

        [ParameterBind(0x61001012L, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input05WireConfig { get; set; }

        [ParameterBind(0x61001013L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        [ParameterBind(0x61001014L, "Value")]
        [Exportable]
        public InputTypeRtdEnumExtended Input06TypeRtd { get; set; }

        [ParameterBind(0x61001015L, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input06WireConfig { get; set; }

        [ParameterBind(0x61001016L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        /// <summary>
        /// This last block ends at 0x61001019, so the class covers 26 ids, the same range as the
        /// NX6010 parameters.
        /// </summary>
        [ParameterBind(0x61001017L, "Value")]
        [Exportable]
        public InputTypeRtdEnumExtended Input07TypeRtd { get; set; }

        [ParameterBind(0x61001018L, "Value")]
        [Exportable]
        public WireConfigurationEnumReduced Input07WireConfig { get; set; }

        [ParameterBind(0x61001019L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        /// <summary>
        /// Stays null until SetDeviceBinding runs; the private setter leaves that method as the
        /// only way to assign it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Does no checking, so a null argument or a repeat call replaces the stored value.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }
    }
}
