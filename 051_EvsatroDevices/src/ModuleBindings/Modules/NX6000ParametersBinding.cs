/*
 * Ties each setting of an eight-channel analog input module to a ParameterBind ID. Channel n's
 * block starts at 1627394048 + 1 + 12n, and its fields sit at fixed offsets within the block.
 * Counting the type as offset 0, offsets 1 and 5 of every block are skipped, so the bound IDs are
 * not contiguous. SetDeviceBinding stores the meta object this binding is attached to.
 */
using DeviceBinding;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// Parameter binding for the NX6000 analog input module on the Nexto.CYTATRO connector. It holds
    /// one module-wide noise filter plus eight channels, and each channel is a block of 12
    /// parameter IDs.
    /// </summary>
    [DeviceBind(typeof(NX6000), nameof(IModuleMetaData.DeviceIdentificationId))]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NX6000ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// The module-wide filter takes the base ID itself and belongs to no channel; channel
        /// blocks start one above it. NX6100ParametersBinding uses this same number for
        /// Output00Type, so an ID is only meaningful together with the DeviceBind type.
        /// </summary>
        [ParameterBind(1627394048L)]
        public FilterEnumExtended NoiseSuppressionFilter { get; set; }

        #region Channel 0
        /// <summary>
        /// Channel 0's block spans 1627394049 to 1627394060. 1627394050 is not bound, which is why
        /// the next property jumps to 1627394051.
        /// </summary>
        [ParameterBind(1627394049L)]
        public InputTypeEnumReduced Input00Type { get; set; }

        /// <summary>
        /// Min and max take consecutive IDs and are plain ints; nothing here checks that min is
        /// below max.
        /// </summary>
        [ParameterBind(1627394051L)]
        public int Input00MinValue { get; set; }

        [ParameterBind(1627394052L)]
        public int Input00MaxValue { get; set; }

        /// <summary>
        /// This per-channel filter is separate from NoiseSuppressionFilter above and uses a
        /// different enum type.
        /// </summary>
        [ParameterBind(1627394053L)]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        /// <summary>
        /// 1627394054 is skipped before this one, the second unbound slot in the block.
        /// </summary>
        [ParameterBind(1627394055L)]
        public OpenLoopEnum Input00OpenLoopValue { get; set; }

        /// <summary>
        /// The alarm flag is followed by four limits on consecutive IDs, from high-high down to
        /// low-low. This class does not enforce their order or their relation to min and max.
        /// </summary>
        [ParameterBind(1627394056L)]
        public TrueFalseEnum Input00AlarmsEnabled { get; set; }
        [ParameterBind(1627394057L)]
        public int Input00AlarmsHighHigh { get; set; }
        [ParameterBind(1627394058L)]
        public int Input00AlarmHigh { get; set; }
        [ParameterBind(1627394059L)]
        public int Input00AlarmLow { get; set; }
        /// <summary>
        /// This is the last ID of channel 0; adding 1 gives the next channel's type ID, 1627394061.
        /// </summary>
        [ParameterBind(1627394060L)]
        public int Input00AlarmLowLow { get; set; }
        #endregion Channel 0

        #region Channel 1
        /// <summary>
        /// Channel 1 repeats the layout 12 higher: type 1627394049 + 12 = 1627394061, min
        /// 1627394063, low-low 1627394072.
        /// </summary>
        [ParameterBind(1627394061L)]
        public InputTypeEnumReduced Input01Type { get; set; }

        [ParameterBind(1627394063L)]
        public int Input01MinValue { get; set; }

        [ParameterBind(1627394064L)]
        public int Input01MaxValue { get; set; }

        [ParameterBind(1627394065L)]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        [ParameterBind(1627394067L)]
        public OpenLoopEnum Input01OpenLoopValue { get; set; }

        [ParameterBind(1627394068L)]
        public TrueFalseEnum Input01AlarmsEnabled { get; set; }
        [ParameterBind(1627394069L)]
        public int Input01AlarmsHighHigh { get; set; }
        [ParameterBind(1627394070L)]
        public int Input01AlarmHigh { get; set; }
        [ParameterBind(1627394071L)]
        public int Input01AlarmLow { get; set; }
        [ParameterBind(1627394072L)]
        public int Input01AlarmLowLow { get; set; }
        #endregion Channel 1

        #region Channel 2
        /// <summary>
        /// Channel 2 starts at 1627394049 + 24 = 1627394073; each later block adds another 12.
        /// </summary>
        [ParameterBind(1627394073L)]
        public InputTypeEnumReduced Input02Type { get; set; }

        [ParameterBind(1627394075L)]
        public int Input02MinValue { get; set; }

        [ParameterBind(1627394076L)]
        public int Input02MaxValue { get; set; }

        [ParameterBind(1627394077L)]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        [ParameterBind(1627394079L)]
        public OpenLoopEnum Input02OpenLoopValue { get; set; }

        [ParameterBind(1627394080L)]
        public TrueFalseEnum Input02AlarmsEnabled { get; set; }
        [ParameterBind(1627394081L)]
        public int Input02AlarmsHighHigh { get; set; }
        [ParameterBind(1627394082L)]
        public int Input02AlarmHigh { get; set; }
        [ParameterBind(1627394083L)]
        public int Input02AlarmLow { get; set; }
        [ParameterBind(1627394084L)]
        public int Input02AlarmLowLow { get; set; }
        #endregion Channel 2

        #region Channel 3
        /// <summary>
        /// Channel 3 starts at 1627394049 + 36 = 1627394085.
        /// </summary>
        [ParameterBind(1627394085L)]
        public InputTypeEnumReduced Input03Type { get; set; }

        [ParameterBind(1627394087L)]
        public int Input03MinValue { get; set; }

        [ParameterBind(1627394088L)]
        public int Input03MaxValue { get; set; }

        [ParameterBind(1627394089L)]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        [ParameterBind(1627394091L)]
        public OpenLoopEnum Input03OpenLoopValue { get; set; }

        [ParameterBind(1627394092L)]
        public TrueFalseEnum Input03AlarmsEnabled { get; set; }
        [ParameterBind(1627394093L)]
        public int Input03AlarmsHighHigh { get; set; }
        [ParameterBind(1627394094L)]
        public int Input03AlarmHigh { get; set; }
        [ParameterBind(1627394095L)]
        public int Input03AlarmLow { get; set; }
        [ParameterBind(1627394096L)]
        public int Input03AlarmLowLow { get; set; }
        #endregion Channel 3

        #region Channel 4
        /// <summary>
        /// Channel 4 starts at 1627394049 + 48 = 1627394097.
        /// </summary>
        [ParameterBind(1627394097L)]
        public InputTypeEnumReduced Input04Type { get; set; }

        [ParameterBind(1627394099L)]
        public int Input04MinValue { get; set; }

        [ParameterBind(1627394100L)]
        public int Input04MaxValue { get; set; }

        [ParameterBind(1627394101L)]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        [ParameterBind(1627394103L)]
        public OpenLoopEnum Input04OpenLoopValue { get; set; }

        [ParameterBind(1627394104L)]
        public TrueFalseEnum Input04AlarmsEnabled { get; set; }
        [ParameterBind(1627394105L)]
        public int Input04AlarmsHighHigh { get; set; }
        [ParameterBind(1627394106L)]
        public int Input04AlarmHigh { get; set; }
        [ParameterBind(1627394107L)]
        public int Input04AlarmLow { get; set; }
        [ParameterBind(1627394108L)]
        public int Input04AlarmLowLow { get; set; }
        #endregion Channel 4

        #region Channel 5
        /// <summary>
        /// Channel 5 starts at 1627394049 + 60 = 1627394109.
        /// </summary>
        [ParameterBind(1627394109L)]
        public InputTypeEnumReduced Input05Type { get; set; }

        [ParameterBind(1627394111L)]
        public int Input05MinValue { get; set; }

        [ParameterBind(1627394112L)]
        public int Input05MaxValue { get; set; }

        [ParameterBind(1627394113L)]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        [ParameterBind(1627394115L)]
        public OpenLoopEnum Input05OpenLoopValue { get; set; }

        [ParameterBind(1627394116L)]
        public TrueFalseEnum Input05AlarmsEnabled { get; set; }
        [ParameterBind(1627394117L)]
        public int Input05AlarmsHighHigh { get; set; }
        [ParameterBind(1627394118L)]
        public int Input05AlarmHigh { get; set; }
        [ParameterBind(1627394119L)]
        public int Input05AlarmLow { get; set; }
        [ParameterBind(1627394120L)]
        public int Input05AlarmLowLow { get; set; }
        #endregion Channel 5

        #region Channel 6
        /// <summary>
        /// Channel 6 starts at 1627394049 + 72 = 1627394121.
        /// </summary>
        [ParameterBind(1627394121L)]
        public InputTypeEnumReduced Input06Type { get; set; }

        [ParameterBind(1627394123L)]
        public int Input06MinValue { get; set; }

        [ParameterBind(1627394124L)]
        public int Input06MaxValue { get; set; }

        [ParameterBind(1627394125L)]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        [ParameterBind(1627394127L)]
        public OpenLoopEnum Input06OpenLoopValue { get; set; }

        [ParameterBind(1627394128L)]
        public TrueFalseEnum Input06AlarmsEnabled { get; set; }
        [ParameterBind(1627394129L)]
        public int Input06AlarmsHighHigh { get; set; }
        [ParameterBind(1627394130L)]
        public int Input06AlarmHigh { get; set; }
        [ParameterBind(1627394131L)]
        public int Input06AlarmLow { get; set; }
        [ParameterBind(1627394132L)]
        public int Input06AlarmLowLow { get; set; }
        #endregion Channel 6

        #region Channel 7
        /// <summary>
        /// Channel 7, the last block, starts at 1627394049 + 84 = 1627394133.
        /// </summary>
        [ParameterBind(1627394133L)]
        public InputTypeEnumReduced Input07Type { get; set; }

        [ParameterBind(1627394135L)]
        public int Input07MinValue { get; set; }

        [ParameterBind(1627394136L)]
        public int Input07MaxValue { get; set; }

        [ParameterBind(1627394137L)]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        [ParameterBind(1627394139L)]
        public OpenLoopEnum Input07OpenLoopValue { get; set; }

        [ParameterBind(1627394140L)]
        public TrueFalseEnum Input07AlarmsEnabled { get; set; }
        [ParameterBind(1627394141L)]
        public int Input07AlarmsHighHigh { get; set; }
        [ParameterBind(1627394142L)]
        public int Input07AlarmHigh { get; set; }
        [ParameterBind(1627394143L)]
        public int Input07AlarmLow { get; set; }
        /// <summary>
        /// This is the highest ID in the class, 1627394048 + 96; a ninth channel would begin at
        /// 1627394145.
        /// </summary>
        [ParameterBind(1627394144L)]
        public int Input07AlarmLowLow { get; set; }
        #endregion Channel 7

        /// <summary>
        /// It is set only through SetDeviceBinding and stays null until that call.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Overwrites MetaObject with the given object without validating it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
