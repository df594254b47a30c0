/*
 * Declares the NL717 digital input filter settings as properties bound to fixed parameter ids.
 * There is one Int32 time constant at 0x80000001 and one enabled/disabled flag per input. Input
 * In's flag is at 0x80000002 + n, so I00 is 0x80000002 and I07 is 0x80000009. Unlike the analog
 * bindings, these ids are written as literals rather than computed from constants.
 */
using System;
using IBinding = CodeBase.DeviceBinding.IDeviceBinding;
using BindingAttribute = CodeBase.DeviceBinding.DeviceBindAttribute;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector
{
    /// <summary>
    /// Carries the same NL717 and Nexto.IO pairing as the NL717 analog binding.
    /// </summary>
    [CodeBase.DeviceBinding.ConnectorBindAttribute("Nexto.IO")]
    [CodeBase.DeviceBinding.DeviceBindAttribute(typeof(Evsatro.Devices.ShapeControllers.DataloggerPlcs.NL717), "DeviceIdentificationId", "")]
    public class NL717IoDigitalInputsOutputsBinding : IBinding
    {
        /// <summary>
        /// Stays null until SetDeviceBinding runs, because only that method can assign it.
        /// </summary>
        public IMetaObject MetaObject
        {
            get;
            private set;
        }

        /// <summary>
        /// Input filter
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(0x80000001L)]
        public Int32 InputFilterTimeConstant { get; set; }

        /// <summary>
        /// Input filter I00
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(0x80000002L)]
        public EnabledDisabledEnum InputFilterI00 { get; set; }

        /// <summary>
        /// Input filter I01
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(0x80000003L)]
        public EnabledDisabledEnum InputFilterI01 { get; set; }

        /// <summary>
        /// Input filter I02
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(0x80000004L)]
        public EnabledDisabledEnum InputFilterI02 { get; set; }

        /// <summary>
        /// Input filter I03
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(0x80000005L)]
        public EnabledDisabledEnum InputFilterI03 { get; set; }

        /// <summary>
        /// Input filter I04
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(0x80000006L)]
        public EnabledDisabledEnum InputFilterI04 { get; set; }

        /// <summary>
        /// Input filter I05
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(0x80000007L)]
        public EnabledDisabledEnum InputFilterI05 { get; set; }

        /// <summary>
        /// Input filter I06
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(0x80000008L)]
        public EnabledDisabledEnum InputFilterI06 { get; set; }

        /// <summary>
        /// Input filter I07
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(0x80000009L)]
        public EnabledDisabledEnum InputFilterI07 { get; set; }

        /// <summary>
        /// Stores the meta object unchanged and replaces any earlier one; a null argument is stored
        /// without a check.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
