namespace Evsatro.Devices.ModuleBindings.CPUs
{
    using System;
    using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
    using _3S.ElreVia.Core.Objects;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;

    /// <summary>
    ///     Binding class of Fast Inputs parameters on common CPUs' Integrated I/O's embedded connector.
    ///     Note that, not all parameters are configurable for all devices.
    /// </summary>
    public class CommonIoFastInputsBinding : IDeviceBinding
    {
        /// <summary>
        ///     Gets or sets cfg FI 0.0: FI 0 Configuration
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastInputConfigurationFirstParameterId)]
        [Exportable]
        [NextoIoFastInputConfigurationVerifier(0)]
        [NextoXpIoFastInputConfigurationVerifier(0)]
        public FastInputConfiguration FI00Configuration
        {
            // Fast input configurations are spaced four IDs apart, so FI0 is 0x80000201, FI1
            // 0x80000205, FI2 0x80000209 and FI3 0x8000020D. The IDs in between belong to
            // per-input settings, such as the comparer at offset 3.
            get; set;
        }

        /// <summary>
        ///     Gets or sets cfg FI 0.1: FI 0.1 Configuration
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastInputConfigurationFirstParameterId + IoConnectorCommon.FastInputsConfigurationDefaultOffset * 1)]
        [Exportable]
        [NextoIoFastInputConfigurationVerifier(1)]
        [NextoXpIoFastInputConfigurationVerifier(1)]
        public FastInputConfiguration FI01Configuration
        {
            // FI1 uses First + 4 * 1 = 0x80000205. It does not use FI01GeneralOffset, so the
            // FI0nGeneralOffset constants do not apply to these bindings.
            get; set;
        }

        /// <summary>
        ///     Gets or sets cfg FI 0.2: FI 0.2 Configuration
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastInputConfigurationFirstParameterId + IoConnectorCommon.FastInputsConfigurationDefaultOffset * 2)]
        [Exportable]
        [NextoIoFastInputConfigurationVerifier(2)]
        [NextoXpIoFastInputConfigurationVerifier(2)]
        public FastInputConfiguration FI02Configuration
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets cfg FI 0.3: FI 0.3 Configuration
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastInputConfigurationFirstParameterId + IoConnectorCommon.FastInputsConfigurationDefaultOffset * 3)]
        [Exportable]
        [NextoIoFastInputConfigurationVerifier(3)]
        [NextoXpIoFastInputConfigurationVerifier(3)]
        public FastInputConfiguration FI03Configuration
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
            MetaObject = metaObject;
        }

        /// <summary>
        /// This method gets the Fast Input configuration based on a fast input binding and the fast input index.
        /// </summary>
        /// <param name="fastInputBinding">The fast input binding.</param>
        /// <param name="fastInputIndex">Index of the fast input.</param>
        /// <returns>The Fast Input configuration <see cref="int"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The fast input index argument is not within the acceptable interval.</exception>
        public int GetFastInputConfiguration(CommonIoFastInputsBinding fastInputBinding, int fastInputIndex)
        {
            // The index selects one property of the binding that is passed in, not this instance.
            // The enum value is returned as its underlying integer.
            switch (fastInputIndex)
            {
                case 0:
                    return (int)fastInputBinding.FI00Configuration;
                case 1:
                    return (int)fastInputBinding.FI01Configuration;
                case 2:
                    return (int)fastInputBinding.FI02Configuration;
                case 3:
                    return (int)fastInputBinding.FI03Configuration;
                default:
                    // Only indexes 0 to 3 exist. Any other value, including a negative one, throws
                    // instead of returning a default.
                    throw new ArgumentOutOfRangeException(
                        "fastInputIndex",
                        fastInputIndex,
                        string.Format(
                            "The argument '{0}' with value '{1}' must be between '0' and '3'.",
                            "fastInputIndex",
                            fastInputIndex));
            }
        }
    }
}
