/*
 * Declares the configuration parameters of eight analog input channels, AI00 to AI07, as
 * properties. Each property carries a ParameterBindAttribute whose id is computed at compile time
 * from the constants below. Every channel has an input type, a filter and an open-circuit value.
 * Channels 0–4 take their ids from FirstChannelsBaseId and channels 5–7 from LastChannelsBaseId.
 * Within each block the type and filter ids interleave per channel, and the open-circuit ids come
 * after them. The meta object is assigned only through SetDeviceBinding, and every other member is
 * a plain get/set property.
 */
using _3S.ElreVia.Core.Objects;
using IBinding = CodeBase.DeviceBinding.IDeviceBinding;
using BindingAttribute = CodeBase.DeviceBinding.DeviceBindAttribute;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector
{
    /// <summary>
    /// Pairs the NL717 type, through its DeviceIdentificationId member, with the Nexto.IO
    /// connector. The NL717 digital-input binding carries the same pair.
    /// </summary>
    [CodeBase.DeviceBinding.ConnectorBindAttribute("Nexto.IO")]
    [CodeBase.DeviceBinding.DeviceBindAttribute(typeof(Evsatro.Devices.ShapeControllers.DataloggerPlcs.NL717), "DeviceIdentificationId", "")]
    public class NL717IoAnalogInputsBinding : IBinding
    {
        /// <summary>
        /// Matches the eight AIxx groups declared below; with PropertiesPerChannel this gives 8 × 3
        /// = 24 bound properties.
        /// </summary>
        public const int ChannelsCount = 8;
        public const int PropertiesPerChannel = 3;

        /// <summary>
        /// Offsets within a channel's pair: the type sits at the pair's first id and the filter at
        /// the next.
        /// </summary>
        private const int TypeOffset = 0;
        private const int FilterOffset = 1;

        /// <summary>
        /// Stride between consecutive channels in the type/filter area, because each channel takes
        /// two ids there. The open-circuit values are laid out separately with a stride of one.
        /// </summary>
        private const int ChannelsOffsetOfFirstTwoProprieties = 2;

        /// <summary>
        /// Base for channels 0–4. The type id is base + 2n and the filter id is base + 2n + 1, so
        /// AI00 gets 0x80000401/0x80000402 and AI04 gets 0x80000409/0x8000040A.
        /// </summary>
        private const long FirstChannelsBaseId = 0x80000401;
        /// <summary>
        /// Base for channels 5–7, which restart at index 0 here. AI05's type/filter ids are
        /// 0x80000410/0x80000411 and AI07's are 0x80000414/0x80000415.
        /// </summary>
        private const long LastChannelsBaseId = 0x80000410;

        /// <summary>
        /// Channel indices are relative to the base they are added to, not absolute channel
        /// numbers.
        /// </summary>
        private const int Channel0 = 0;
        private const int Channel1 = 1;
        private const int Channel2 = 2;
        private const int Channel3 = 3;
        private const int Channel4 = 4;
        /// <summary>
        /// Channel5 to Channel7 are 0, 1 and 2 because they are added to LastChannelsBaseId.
        /// Setting them to 5–7 would move each of those type and filter ids up by ten.
        /// </summary>
        private const int Channel5 = 0;
        private const int Channel6 = 1;
        private const int Channel7 = 2;

        /// <summary>
        /// Open-circuit ids are base + 10 + index. For the first block this gives
        /// 0x8000040B–0x8000040F for AI00–AI04, directly after AI04's filter at 0x8000040A.
        /// AI05–AI07 get 0x8000041A–0x8000041C. Only the open-circuit bindings set
        /// IgnoreWhenNonExistent = true.
        /// </summary>
        private const int OpenCircuitOffset = 10;
        private const int OpenCircuitChannel0 = 0;
        private const int OpenCircuitChannel1 = 1;
        private const int OpenCircuitChannel2 = 2;
        private const int OpenCircuitChannel3 = 3;
        private const int OpenCircuitChannel4 = 4;
        /// <summary>
        /// These restart at 0 for the same reason as Channel5–Channel7: they are added to
        /// LastChannelsBaseId.
        /// </summary>
        private const int OpenCircuitChannel5 = 0;
        private const int OpenCircuitChannel6 = 1;
        private const int OpenCircuitChannel7 = 2;

        /// <summary>
        /// The private setter means only SetDeviceBinding assigns this, so it stays null until that
        /// call.
        /// </summary>
        public IMetaObject MetaObject
        {
            get;
            private set;
        }

        /// <summary>
        /// AI00 Input type
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel0 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI00 { get; set; }

        /// <summary>
        /// AI00 Filter
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel0 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI00 { get; set; }

        /// <summary>
        /// AI00 Open Circuit Value
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel0, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI00 { get; set; }

        /// <summary>
        /// AI01 Input type
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel1 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI01 { get; set; }

        /// <summary>
        /// AI01 Filter
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel1 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI01 { get; set; }

        /// <summary>
        /// AI01 Open Circuit Value
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel1, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI01 { get; set; }

        /// <summary>
        /// AI02 Input type
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel2 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI02 { get; set; }

        /// <summary>
        /// AI02 Filter
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel2 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI02 { get; set; }

        /// <summary>
        /// AI02 Open Circuit Value
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel2, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI02 { get; set; }

        /// <summary>
        /// AI03 Input type
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel3 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI03 { get; set; }

        /// <summary>
        /// AI03 Filter
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel3 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI03 { get; set; }

        /// <summary>
        /// AI03 Open Circuit Value
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel3, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI03 { get; set; }

        /// <summary>
        /// AI04 Input type
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + TypeOffset + (Channel4 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI04 { get; set; }

        /// <summary>
        /// AI04 Filter
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + FilterOffset + (Channel4 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI04 { get; set; }

        /// <summary>
        /// AI04 Open Circuit Value
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(FirstChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel4, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI04 { get; set; }

        /// <summary>
        /// AI05 Input type
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(LastChannelsBaseId + TypeOffset + (Channel5 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI05 { get; set; }

        /// <summary>
        /// AI05 Filter
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(LastChannelsBaseId + FilterOffset + (Channel5 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI05 { get; set; }


        /// <summary>
        /// AI05 Open Circuit Value
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(LastChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel5, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI05 { get; set; }

        /// <summary>
        /// AI06 Input type
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(LastChannelsBaseId + TypeOffset + (Channel6 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI06 { get; set; }

        /// <summary>
        /// AI06 Filter
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(LastChannelsBaseId + FilterOffset + (Channel6 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI06 { get; set; }
    
        /// <summary>
        /// AI06 Open Circuit Value
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(LastChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel6, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI06 { get; set; }

        /// <summary>
        /// AI07 Input type
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(LastChannelsBaseId + TypeOffset + (Channel7 * ChannelsOffsetOfFirstTwoProprieties))]
        public InputTypeEnumNextoXpress InputTypeAI07 { get; set; }

        /// <summary>
        /// AI07 Filter
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(LastChannelsBaseId + FilterOffset + (Channel7 * ChannelsOffsetOfFirstTwoProprieties))]
        public DigitalFilterEnum InputFilterAI07 { get; set; }

        /// <summary>
        /// AI07 Open Circuit Value
        /// </summary>
        [CodeBase.DeviceBinding.ParameterBindAttribute(LastChannelsBaseId + OpenCircuitOffset + OpenCircuitChannel7, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI07 { get; set; }

        /// <summary>
        /// Stores the given meta object unchanged and replaces any earlier one; a null argument is
        /// stored, not rejected.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
