/*
 * Holds the XP325's digital-input filter settings for its IO connector. There is one shared filter
 * time constant plus an enabled/disabled flag for each of sixteen inputs, and each property is
 * tied to a device parameter ID by its attribute. Beyond those properties, the class only keeps
 * the meta object handed to SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using System;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP325), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    public class XP325IoDigitalInputsOutputsBinding : IDeviceBinding
    {
        /// <summary>
        /// One time constant serves all sixteen inputs. It is a plain Int32 with no range check in
        /// this class.
        /// </summary>
        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterTimeConstant)]
        public Int32 InputFilterTimeConstant { get; set; }

        /// <summary>
        /// For channels 0 to 7, the property names I00 to I07 match the channel number.
        /// </summary>
        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel0)]
        public EnabledDisabledEnum InputFilterI00 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel1)]
        public EnabledDisabledEnum InputFilterI01 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel2)]
        public EnabledDisabledEnum InputFilterI02 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel3)]
        public EnabledDisabledEnum InputFilterI03 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel4)]
        public EnabledDisabledEnum InputFilterI04 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel5)]
        public EnabledDisabledEnum InputFilterI05 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel6)]
        public EnabledDisabledEnum InputFilterI06 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel7)]
        public EnabledDisabledEnum InputFilterI07 { get; set; }

        /// <summary>
        /// From channel 8 on, the names restart at I10, so channels 8 to 15 are I10 to I17. The
        /// channel is 8 plus the last digit, so InputFilterI12 is channel 10. When editing, match
        /// by the parameter ID, not by the name.
        /// </summary>
        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel8)]
        public EnabledDisabledEnum InputFilterI10 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel9)]
        public EnabledDisabledEnum InputFilterI11 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel10)]
        public EnabledDisabledEnum InputFilterI12 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel11)]
        public EnabledDisabledEnum InputFilterI13 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel12)]
        public EnabledDisabledEnum InputFilterI14 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel13)]
        public EnabledDisabledEnum InputFilterI15 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel14)]
        public EnabledDisabledEnum InputFilterI16 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoDigitalInputsInputFilterChannel15)]
        public EnabledDisabledEnum InputFilterI17 { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding is called. The property has a private setter, so that method
        /// is the only way to change it, and it keeps whatever is passed, null included.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
