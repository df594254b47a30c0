namespace Evsatro.Devices.ModuleBindings.CPUs
{
    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Devices.ShapeControllers.CompactPlcs;
    using _3S.ElreVia.Core.Objects;
    using ImportExport.Attributes;
    using CodeBase.DeviceBinding;
    
    /// <summary>
    ///     Binding class of Analog Input parameters and properties from XP315 CPU's Integrated I/O's embedded connector.
    ///     This class currently has a ChannelsCount with the analog inputs, and each input has three properties:
    ///     Type, Filter and OpenCircuitValue.
    /// </summary>
    [DeviceBind(typeof(XP315), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP315_IoConnectorAnalogInputs", true)]
    public class XP315IoAnalogInputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Analog Input Channels count.
        /// </summary>
        public const int ChannelsCount = 5;

        /// <summary>
        /// Total number of properties per channel.
        /// </summary>
        public const int PropertiesPerChannel = 3;

        /// <summary>
        /// Type offset
        /// </summary>
        private const int TypeOffset = 0x00;

        /// <summary>
        /// Filter offset
        /// </summary>
        private const int FilterOffset = 0x01;

        /// <summary>
        /// The plug-in writes the first two proprieties together: Type and Filter
        /// </summary>
        private const int ChannelsOffsetOfFirstTwoProprieties = 0x02;

        /// <summary>
        /// Channel 0.
        /// </summary>
        private const int Channel0 = 0;

        /// <summary>
        ///  Channel 1.
        /// </summary>
        private const int Channel1 = 1;

        /// <summary>
        ///  Channel 2.
        /// </summary>
        private const int Channel2 = 2;

        /// <summary>
        ///  Channel 3.
        /// </summary>
        private const int Channel3 = 3;

        /// <summary>
        /// Channel 4
        /// </summary>
        private const int Channel4 = 4;

        /// <summary>
        /// Open circuit offset
        /// </summary>
        private const int OpenCircuitOffset = 0xA; //10 decimal

        /// <summary>
        /// Open circuit channel 0.
        /// </summary>
        private const int OpenCircuitChannel0 = 0;

        /// <summary>
        ///  Open circuit channel 1.
        /// </summary>
        private const int OpenCircuitChannel1 = 1;

        /// <summary>
        ///  Open circuit channel 2.
        /// </summary>
        private const int OpenCircuitChannel2 = 2;

        /// <summary>
        ///  Open circuit channel 3.
        /// </summary>
        private const int OpenCircuitChannel3 = 3;

        /// <summary>
        /// Open circuit channel 4
        /// </summary>
        private const int OpenCircuitChannel4 = 4;
        
        /// <summary>
        /// Gets or sets the type of the input AI00.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel0) + TypeOffset)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI00
        {
            // Type and filter are interleaved two IDs per channel: type is First + 2 * ch and
            // filter is First + 2 * ch + 1. AI00 therefore uses 0x80000401 and 0x80000402.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the input filter for AI00.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel0) + FilterOffset)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI00
        {
            // Filter sits one ID after type for the same channel.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the open circuit value for AI00.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + OpenCircuitOffset + OpenCircuitChannel0, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI00
        {
            // Open-circuit IDs start at First + 10, which is 0x8000040B. That is right after the 5
            // * 2 type and filter IDs, so changing ChannelsCount or the per-channel stride would
            // make the two blocks overlap.
            get; set;
        }

        /// <summary>
        /// Gets or sets the type of the input AI01.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel1) + TypeOffset)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI01
        {
            // AI01 uses 0x80000403 for type and 0x80000404 for filter.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the input filter for AI01.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel1) + FilterOffset)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI01
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets the open circuit value for AI01.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + OpenCircuitOffset + OpenCircuitChannel1, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI01
        {
            // IgnoreWhenNonExistent lets the binding continue when a device lacks the open-circuit
            // parameter.
            get; set;
        }

        /// <summary>
        /// Gets or sets the type of the input AI02.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel2) + TypeOffset)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI02
        {
            // AI02 uses 0x80000405 for type and 0x80000406 for filter.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the input filter for AI02.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel2) + FilterOffset)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI02
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets the open circuit value for AI02.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + OpenCircuitOffset + OpenCircuitChannel2, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI02
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the type of the input AI03.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel3) + TypeOffset)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI03
        {
            // AI03 uses 0x80000407 for type and 0x80000408 for filter.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the input filter for AI03.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel3) + FilterOffset)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI03
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets the open circuit value for AI03.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + OpenCircuitOffset + OpenCircuitChannel3, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI03
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the type of the input AI04.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel4) + TypeOffset)]
        [Exportable]
        public InputTypeEnumNextoXpress InputTypeAI04
        {
            // AI04 uses 0x80000409 for type and 0x8000040A for filter. That is the last ID before
            // the open-circuit block.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the input filter for AI04.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + (ChannelsOffsetOfFirstTwoProprieties * Channel4) + FilterOffset)]
        [Exportable]
        public DigitalFilterEnum InputFilterAI04
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets the open circuit value for AI04.
        /// </summary>
        [ParameterBind(IoConnectorCommon.AnalogInputFirstParameterId + OpenCircuitOffset + OpenCircuitChannel4, IgnoreWhenNonExistent = true)]
        [Exportable]
        public OpenCircuitEnum InputOpenCircuitValueAI04
        {
            // AI04's open-circuit value is 0x8000040F, First + 10 + 4.
            get; set;
        }

        /// <summary>
        ///     Gets the meta object that is bound to this binding object.
        /// </summary>
        /// <value>
        ///     The meta object.
        /// </value>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This method is called with the bound device object, which the schema binding is attached to.
        /// </summary>
        /// <param name="metaObject">The device object related to the <see cref="DeviceBindAttribute"/> attribute annotates.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The meta object is only stored here. It stays null until the binding framework calls
            // this method.
            this.MetaObject = metaObject;
        }
    }
}
