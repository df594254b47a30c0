/*
 * Exposes the settings of five analog input channels as typed properties, each tied by a
 * ParameterBind ID to a parameter numbered from the base 0x80000400. The constants build those
 * IDs. Type and filter IDs interleave, two per channel, in the first ten slots, and the
 * open-circuit values fill the next five. The fifteen properties therefore take 0x80000401 through
 * 0x8000040F with no gaps or overlaps. The class is matched through XP35xDeviceMatch, and
 * SetDeviceBinding keeps the meta object handed to it.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceMatch(typeof(XP35xDeviceMatch))]
    public class XP35xIoAnalogInputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Five channels times three properties gives 15, which is the number of ParameterBind
        /// properties declared below.
        /// </summary>
        public const int ChannelsCount = 5;
        public const int PropertiesPerChannel = 3;
        /// <summary>
        /// These are offsets inside a channel's two-ID pair: type at 0, filter at 1.
        /// </summary>
        private const int TypeOffset = 0;
        private const int FilterOffset = TypeOffset + 1;
        /// <summary>
        /// This is the stride between channels in the type/filter range. Raising it to 3 would put
        /// channel 4's type at offset 13, colliding with the open-circuit range that starts at
        /// offset 10.
        /// </summary>
        private const int ChannelsOffsetOfFirstTwoProprieties = TypeOffset + 2;
        private const int Channel0 = TypeOffset;
        private const int Channel1 = Channel0 + 1;
        private const int Channel2 = Channel1 + 1;
        private const int Channel3 = Channel2 + 1;
        private const int Channel4 = Channel3 + 1;

        /// <summary>
        /// Open-circuit IDs start after the 5 × 2 type/filter slots, with one ID per channel
        /// indexed by the OpenCircuitChannel constants.
        /// </summary>
        private const int OpenCircuitOffset = TypeOffset + 10;
        private const int OpenCircuitChannel0 = 0;
        private const int OpenCircuitChannel1 = 1;
        private const int OpenCircuitChannel2 = 2;
        private const int OpenCircuitChannel3 = 3;
        private const int OpenCircuitChannel4 = 4;

        public XP35xIoAnalogInputsBinding() { }

        #region Channel 0
        /// <summary>
        /// The trailing + 1 makes IDs start one past the base. Channel 0's type is 0x80000400 + 2*0
        /// + 0 + 1 = 0x80000401, and its filter is 0x80000402.
        /// </summary>
        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel0 + TypeOffset + 1)]
        public InputTypeEnumNextoXpress InputTypeAI00 { get; set; }

        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel0 + FilterOffset + 1)]
        public DigitalFilterEnum InputFilterAI00 { get; set; }

        /// <summary>
        /// Channel 0's open circuit is 0x80000400 + 10 + 0 + 1 = 0x8000040B. Only the open-circuit
        /// bindings set IgnoreWhenNonExistent.
        /// </summary>
        [ParameterBind(0x80000400 + OpenCircuitOffset + OpenCircuitChannel0 + 1, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI00 { get; set; }
        #endregion Channel 0

        #region Channel 1
        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel1 + TypeOffset + 1)]
        public InputTypeEnumNextoXpress InputTypeAI01 { get; set; }

        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel1 + FilterOffset + 1)]
        public DigitalFilterEnum InputFilterAI01 { get; set; }

        [ParameterBind(0x80000400 + OpenCircuitOffset + OpenCircuitChannel1 + 1, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI01 { get; set; }
        #endregion Channel 1

        #region Channel 2
        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel2 + TypeOffset + 1)]
        public InputTypeEnumNextoXpress InputTypeAI02 { get; set; }

        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel2 + FilterOffset + 1)]
        public DigitalFilterEnum InputFilterAI02 { get; set; }

        [ParameterBind(0x80000400 + OpenCircuitOffset + OpenCircuitChannel2 + 1, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI02 { get; set; }
        #endregion Channel 2

        #region Channel 3
        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel3 + TypeOffset + 1)]
        public InputTypeEnumNextoXpress InputTypeAI03 { get; set; }

        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel3 + FilterOffset + 1)]
        public DigitalFilterEnum InputFilterAI03 { get; set; }

        [ParameterBind(0x80000400 + OpenCircuitOffset + OpenCircuitChannel3 + 1, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI03 { get; set; }
        #endregion Channel 3

        #region Channel 4
        /// <summary>
        /// Channel 4 gives 0x80000400 + 2*4 + 0 + 1 = 0x80000409 here and 0x8000040A for its
        /// filter, the last IDs below the open-circuit block.
        /// </summary>
        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel4 + TypeOffset + 1)]
        public InputTypeEnumNextoXpress InputTypeAI04 { get; set; }

        [ParameterBind(0x80000400 + ChannelsOffsetOfFirstTwoProprieties * Channel4 + FilterOffset + 1)]
        public DigitalFilterEnum InputFilterAI04 { get; set; }

        [ParameterBind(0x80000400 + OpenCircuitOffset + OpenCircuitChannel4 + 1, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI04 { get; set; }
        #endregion Channel 4

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Replaces MetaObject with the argument as given; nothing here checks it for null.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
