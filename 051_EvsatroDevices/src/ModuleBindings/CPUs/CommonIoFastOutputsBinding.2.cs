namespace Evsatro.Devices.ModuleBindings.CPUs
{
    using _3S.ElreVia.Core.Objects;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;

    /// <summary>
    ///     Binding class of Fast Output parameters on common CPUs' Integrated I/O's embedded connector.
    /// </summary>
    public class CommonIoFastOutputsBinding : IDeviceBinding
    {
        /// <summary>
        ///     Gets or sets cfg FO 0.0: FO 0 Configuration
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastOutputConfigurationFirstParameterId)]
        [Exportable]
        public FastOutputConfiguration FO00Configuration
        {
            // Unlike fast inputs, fast output configurations are consecutive: FO0 is 0x80000301
            // and FO3 is 0x80000304. Each property adds the matching FO0nGeneralOffset.
            get; set;
        }

        /// <summary>
        ///     Gets or sets cfg FO 0.1: FO 0.1 Configuration
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO01GeneralOffset)]
        [Exportable]
        public FastOutputConfiguration FO01Configuration
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets cfg FO 0.2: FO 0.2 Configuration
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO02GeneralOffset)]
        [Exportable]
        public FastOutputConfiguration FO02Configuration
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets cfg FO 0.3: FO 0.3 Configuration
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastOutputConfigurationFirstParameterId + IoConnectorCommon.FO03GeneralOffset)]
        [Exportable]
        public FastOutputConfiguration FO03Configuration
        {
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
        /// <param name="metaObject">The device object related to the <see cref="IParameter"/>, which the information in this <see cref="DeviceBind"/> attribute annotates.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The meta object is only stored here. It stays null until the binding framework calls
            // this method.
            MetaObject = metaObject;
        }
    }
}
