namespace Evsatro.Devices.ModuleBindings.CPUs
{
    using _3S.ElreVia.Core.Objects;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;
    using Evsatro.Devices.ModuleBindings.Enums;

    /// <summary>
    ///     Binding class of properties from "Input Filters" tab of common CPU's Integrated I/O's embedded connector.
    ///     All properties defined from the optional second input debouncing section are part of this class,
    ///     even if they are not actually present in the CoDeSys plugin.
    /// </summary>
    public class CommonIoDigitalInputsOutputsBinding : IDeviceBinding
    {
        /// <summary>
        ///     Gets or sets the (x1) cycle input filter time constant.
        /// </summary>
        [ParameterBind(IoConnectorCommon.DigitalInputsFilterTimeConstantParameterId)]
        [Exportable]
        public int InputFilterTimeConstant { get; set; }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 0.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId)]
        [Exportable]
        public EnabledDisabledEnum InputFilter00
        {
            // The enable parameters for inputs 0 to 9 take consecutive IDs from 0x80000002 up to
            // 0x8000000B. They must stay in step with the Input0nFilterEnableOffset constants.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 1.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + 1)]
        [Exportable]
        public EnabledDisabledEnum InputFilter01
        {
            // Input 1 is bound to 0x80000003. Every later input adds one more to the same base, so
            // each property's index has to match its offset.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 2.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + 2)]
        [Exportable]
        public EnabledDisabledEnum InputFilter02
        {
            // Input 2 is bound to 0x80000004.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 3.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + 3)]
        [Exportable]
        public EnabledDisabledEnum InputFilter03
        {
            // Input 3 is bound to 0x80000005.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 4.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + 4)]
        [Exportable]
        public EnabledDisabledEnum InputFilter04
        {
            // Input 4 is bound to 0x80000006.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 5.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + 5)]
        [Exportable]
        public EnabledDisabledEnum InputFilter05
        {
            // Input 5 is bound to 0x80000007.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 6.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + 6)]
        [Exportable]
        public EnabledDisabledEnum InputFilter06
        {
            // Input 6 is bound to 0x80000008.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 7.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + 7)]
        [Exportable]
        public EnabledDisabledEnum InputFilter07
        {
            // Input 7 is bound to 0x80000009.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 8.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + 8)]
        [Exportable]
        public EnabledDisabledEnum InputFilter08
        {
            // Input 8 is bound to 0x8000000A.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on input 9.
        /// </summary>
        [ParameterBind(IoConnectorCommon.InputFilterEnableFirstParameterId + 9)]
        [Exportable]
        public EnabledDisabledEnum InputFilter09
        {
            // Input 9 is bound to 0x8000000B. This is the last ID before the fast input filter
            // block, so adding a tenth standard input would collide with fast input 0.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on fast input 0.
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastInputFilterEnableFirstParameterId)]
        [Exportable]
        public EnabledDisabledEnum InputFilterFI00
        {
            // The fast input filter enables start at 0x8000000C, directly after the ten standard
            // inputs, and run to 0x8000000F for fast input 3.
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on fast input 1.
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastInputFilterEnableFirstParameterId + 1)]
        [Exportable]
        public EnabledDisabledEnum InputFilterFI01
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on fast input 2.
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastInputFilterEnableFirstParameterId + 2)]
        [Exportable]
        public EnabledDisabledEnum InputFilterFI02
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets the enable/disable state of the filter on fast input 3.
        /// </summary>
        [ParameterBind(IoConnectorCommon.FastInputFilterEnableFirstParameterId + 3)]
        [Exportable]
        public EnabledDisabledEnum InputFilterFI03
        {
            // Fast input 3 is bound to 0x8000000F. That is the last filter ID this class binds.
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
