using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding for XP340 IO RTD analog inputs Module.
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP340_IoConnectorRtdInputs", true)]
    public class XP340IoRtdInputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Number of Analog Inputs
        /// </summary>
        public const int ChannelsCount = 2;

        /// <summary>
        /// Number of properties per channel
        /// </summary>
        public const int PropertiesPerChannel = 2;

        // Calculates the amount of parameters to identify an RTD input
        private const int ParametersPerChannel = 3;

        /// <summary>
        /// Offsets within an RTD channel's block of three ids: type, wire configuration, filter.
        /// Only type and filter are bound, so PropertiesPerChannel is 2 while ParametersPerChannel
        /// is 3.
        /// </summary>
        private const int TypeOffset = 0;
        private const int WireConfig = 1;
        private const int FilterOffset = 2;

        //calculates the channel to which the offsets are used
        private const int Channel0 = 0;

        /// <summary>
        /// Channel 1 starts three ids after channel 0 because each block holds three parameters;
        /// its type is 0x80000602 + 3 = 0x80000605 and its filter 0x80000604 + 3 = 0x80000607.
        /// </summary>
        private const int Channel1 = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="XP340IoRtdInputsBinding" /> class.
        /// </summary>
        public XP340IoRtdInputsBinding()
        {
        }

        /// <summary>
        /// Gets or sets the unit of the RTD measurements.
        /// </summary>
        [ParameterBind(0x80000601U)]
        [Exportable]
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// Gets or sets the RTD input type of channel 00.
        /// </summary>
        [ParameterBind(0x80000602U)]
        [Exportable]
        public InputTypeRtdEnumNextoXpress InputTypeR00 { get; set; }

        /// <summary>
        /// Gets or sets the RTD filter of channel 00.
        /// </summary>
        [ParameterBind(0x80000604U)]
        [Exportable]
        public DigitalFilterEnum InputFilterR00 { get; set; }

        /// <summary>
        /// Gets or sets the RTD input type of channel 01.
        /// </summary>
        [ParameterBind(0x80000605U)]
        [Exportable]
        public InputTypeRtdEnumNextoXpress InputTypeR01 { get; set; }

        /// <summary>
        /// Gets or sets the RTD filter of channel 01.
        /// </summary>
        [ParameterBind(0x80000607U)]
        [Exportable]
        public DigitalFilterEnum InputFilterR01 { get; set; }

        //Gets the CoDeSys object to which the binding belongs
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Sets the CoDeSys object to which the binding belongs.
        /// </summary>
        /// <param name="metaObject">The CoDeSys object to which the binding belongs.</param>
        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            // Stores the owning object; the binding does not read it here.
            MetaObject = metaObject;
        }
    }
}
