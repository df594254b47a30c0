/*
 * Holds the XP340's analog-input settings for its IO connector. Each of five channels has a type,
 * a digital filter and an open-circuit value, each bound to its own device parameter ID. The
 * open-circuit properties alone carry IgnoreWhenNonExistent, so they are handled differently from
 * type and filter when their parameter is absent. The class otherwise only stores the meta object
 * given to SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using System;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP340), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    public class XP340IoAnalogInputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Five channels times three properties each matches the fifteen bound properties below.
        /// </summary>
        public const int ChannelsCount = 5;
        public const int PropertiesPerChannel = 3;

        /// <summary>
        /// The type and filter offsets follow the order in which each channel's properties are
        /// declared.
        /// </summary>
        private const int TypeOffset = 0;
        private const int FilterOffset = 1;
        private const int ChannelsOffsetOfFirstTwoProprieties = 2;

        private const int Channel0 = 0;
        private const int Channel1 = 1;
        private const int Channel2 = 2;
        private const int Channel3 = 3;
        private const int Channel4 = 4;

        private const int OpenCircuitOffset = 10;
        private const int OpenCircuitChannel0 = 0;
        private const int OpenCircuitChannel1 = 1;
        private const int OpenCircuitChannel2 = 2;
        private const int OpenCircuitChannel3 = 3;
        private const int OpenCircuitChannel4 = 4;

        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsTypeChannel0)]
        public InputTypeEnumNextoXpress InputTypeAI00 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsFilterChannel0)]
        public DigitalFilterEnum InputFilterAI00 { get; set; }
        /// <summary>
        /// Only the open-circuit properties set IgnoreWhenNonExistent. Type and filter leave it at
        /// its default, so any handling of a missing parameter that the flag enables covers these
        /// five alone.
        /// </summary>
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsOpenCircuitValueChannel0, IgnoreWhenNonExistent=true)]
        public OpenCircuitEnum InputOpenCircuitValueAI00 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsTypeChannel1)]
        public InputTypeEnumNextoXpress InputTypeAI01 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsFilterChannel1)]
        public DigitalFilterEnum InputFilterAI01 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsOpenCircuitValueChannel1, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI01 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsTypeChannel2)]
        public InputTypeEnumNextoXpress InputTypeAI02 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsFilterChannel2)]
        public DigitalFilterEnum InputFilterAI02 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsOpenCircuitValueChannel2, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI02 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsTypeChannel3)]
        public InputTypeEnumNextoXpress InputTypeAI03 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsFilterChannel3)]
        public DigitalFilterEnum InputFilterAI03 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsOpenCircuitValueChannel3, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI03 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsTypeChannel4)]
        public InputTypeEnumNextoXpress InputTypeAI04 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsFilterChannel4)]
        public DigitalFilterEnum InputFilterAI04 { get; set; }
        [ParameterBind((UInt32)ParameterIdentification.IoAnalogInputsOpenCircuitValueChannel4, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI04 { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding runs, and it can only be changed there.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
