/*
 * Declares the configuration parameters of five analog input channels, AI00 to AI04, as
 * properties. Each property's ParameterBindAttribute id is computed at compile time from the
 * constants below. Every channel has an input type, a filter and an open-circuit value. Type and
 * filter ids interleave from a single base, and the five open-circuit ids follow them. The
 * attributes come from the DeviceBinding namespace, and the meta object is set only through
 * SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;
using IBinding = DeviceBinding.IDeviceBinding;
using BindingAttribute = DeviceBinding.DeviceBindAttribute;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Pairs the XP325 type, through its DeviceIdentificationId member, with the Nexto.IO
    /// connector.
    /// </summary>
    [DeviceBinding.ConnectorBindAttribute("Nexto.IO")]
    [DeviceBinding.DeviceBindAttribute(typeof(Evsatro.Devices.ShapeControllers.CompactPlcs.XP325), "DeviceIdentificationId", "")]
    public class XP325IoAnalogInputsBinding : IBinding
    {
        /// <summary>
        /// Five channels with three properties each give the fifteen bound properties below.
        /// Together they fill the id range 0x80000401–0x8000040F with no gaps.
        /// </summary>
        public const int ChannelsCount = 5;
        public const int PropertiesPerChannel = 3;

        private const int TypeOffset = 0;
        private const int FilterOffset = 1;

        /// <summary>
        /// Each channel takes two consecutive ids, type at offset 0 and filter at offset 1, so
        /// channel n's type id is base + 2n. For example, AI03's type is 0x80000407 and its filter
        /// is 0x80000408.
        /// </summary>
        private const int ChannelsOffsetOfFirstTwoProprieties = 2;

        /// <summary>
        /// Uses the same base and layout as the first five channels of the NL717 analog binding, so
        /// those ids coincide.
        /// </summary>
        private const long FirstChannelsBaseId = 0x80000401;

        /// <summary>
        /// These indices feed the stride of two used by type and filter; the OpenCircuitChannel
        /// values feed a stride of one.
        /// </summary>
        private const int Channel0 = 0;
        private const int Channel1 = 1;
        private const int Channel2 = 2;
        private const int Channel3 = 3;
        private const int Channel4 = 4;

        /// <summary>
        /// The open-circuit id is base + 10 + channel, so AI00 gets 0x8000040B and AI04 gets
        /// 0x8000040F, right after AI04's filter at 0x8000040A. Only these bindings set
        /// IgnoreWhenNonExistent = true.
        /// </summary>
        private const int OpenCircuitOffset = 10;
        private const int OpenCircuitChannel0 = 0;
        private const int OpenCircuitChannel1 = 1;
        private const int OpenCircuitChannel2 = 2;
        private const int OpenCircuitChannel3 = 3;
        private const int OpenCircuitChannel4 = 4;

        /// <summary>
        /// Stays null until SetDeviceBinding runs; the private setter keeps outside code from
        /// assigning it.
        /// </summary>
        public IMetaObject MetaObject
        {
            get;
            private set;
        }

        /// <summary>
        /// AI00 Input type
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel0 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI00 { get; set; }

        /// <summary>
        /// AI00 Filter
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel0 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI00 { get; set; }

        /// <summary>
        /// AI00 Open Circuit Value
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel0, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI00 { get; set; }

        /// <summary>
        /// AI01 Input type
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel1 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI01 { get; set; }

        /// <summary>
        /// AI01 Filter
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel1 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI01 { get; set; }

        /// <summary>
        /// AI01 Open Circuit Value
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel1, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI01 { get; set; }

        /// <summary>
        /// AI02 Input type
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel2 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI02 { get; set; }

        /// <summary>
        /// AI02 Filter
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel2 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI02 { get; set; }

        /// <summary>
        /// AI02 Open Circuit Value
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel2, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI02 { get; set; }

        /// <summary>
        /// AI03 Input type
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel3 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI03 { get; set; }

        /// <summary>
        /// AI03 Filter
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel3 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI03 { get; set; }

        /// <summary>
        /// AI03 Open Circuit Value
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel3, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI03 { get; set; }

        /// <summary>
        /// AI04 Input type
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel4 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI04 { get; set; }

        /// <summary>
        /// AI04 Filter
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel4 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI04 { get; set; }

        /// <summary>
        /// AI04 Open Circuit Value
        /// </summary>
        [DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel4, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI04 { get; set; }

        /// <summary>
        /// Stores the meta object unchanged and replaces any earlier one; null is accepted and
        /// stored.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
