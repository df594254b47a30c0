/*
 * Binds the configuration parameters of an NX6000 module to typed properties, with no logic beyond
 * storing the meta object. A noise filter setting comes first, followed by eight input blocks of
 * ten properties each. Every property reads a parameter's whole Value rather than one bit.
 * Parameter ids rise by a fixed stride of 12 per input, so the id of any setting can be worked out
 * from the input index and the setting's offset inside the block. MetaObject is set only through
 * SetDeviceBinding and stays null until then.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX6000_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX6000ParametersBinding : IDeviceBinding
    {
        #region NoiseSuppressionFilter

        /// <summary>
        /// Uses 1627394048, one below Input00's first id. NX2020ParametersBinding uses the same
        /// number for a group of bit-mapped bools, and each class ties it to its own device type
        /// through DeviceBind.
        /// </summary>
        [ParameterBind(1627394048L, "Value")]
        [Exportable]
        public FilterEnumExtended NoiseSuppressionFilter { get; set; }

        #endregion

        #region InputXType

        /// <summary>
        /// Each input block has a base id for its Type, and the other settings sit at fixed offsets
        /// from it: Min +2, Max +3, DigitalFilter +4, OpenLoopValue +6, AlarmsEnabled +7, and the
        /// four alarm limits +8 to +11. For Input00 the base is 1627394049, so Max is 1627394052
        /// and AlarmLowLow is 1627394060.
        /// </summary>
        [ParameterBind(1627394049L, "Value")]
        [Exportable]
        public InputTypeEnumReduced Input00Type { get; set; }

        /// <summary>
        /// Offset +1 (1627394050 here) is left out in every block, so Min starts two ids above
        /// Type.
        /// </summary>
        [ParameterBind(1627394051L, "Value")]
        [Exportable]
        public int Input00MinValue { get; set; }

        /// <summary>
        /// Min and Max sit on consecutive ids +2 and +3 and, like the alarm limits, are plain ints
        /// that take the whole Value.
        /// </summary>
        [ParameterBind(1627394052L, "Value")]
        [Exportable]
        public int Input00MaxValue { get; set; }

        /// <summary>
        /// DigitalFilterEnum is a different enum from the FilterEnumExtended used by
        /// NoiseSuppressionFilter, so the two filter settings take their values from separate
        /// enums.
        /// </summary>
        [ParameterBind(1627394053L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        /// <summary>
        /// Offset +5 (1627394054 here) is also skipped, which puts OpenLoopValue on +6 and leaves a
        /// second gap in each block's ids.
        /// </summary>
        [ParameterBind(1627394055L, "Value")]
        [Exportable]
        public OpenLoopEnum Input00OpenLoopValue { get; set; }

        /// <summary>
        /// Typed as TrueFalseEnum rather than bool, and bound to the whole Value, unlike the
        /// bit-mapped flags in NX2020ParametersBinding.
        /// </summary>
        [ParameterBind(1627394056L, "Value")]
        [Exportable]
        public TrueFalseEnum Input00AlarmsEnabled { get; set; }

        /// <summary>
        /// The four alarm limits use consecutive ids +8 to +11, with HighHigh first and LowLow
        /// last, and each is read as a whole int.
        /// </summary>
        [ParameterBind(1627394057L, "Value")]
        [Exportable]
        public int Input00AlarmsHighHigh { get; set; }

        [ParameterBind(1627394058L, "Value")]
        [Exportable]
        public int Input00AlarmHigh { get; set; }

        [ParameterBind(1627394059L, "Value")]
        [Exportable]
        public int Input00AlarmLow { get; set; }

        [ParameterBind(1627394060L, "Value")]
        [Exportable]
        public int Input00AlarmLowLow { get; set; }
        #endregion

        #region InputXType

        /// <summary>
        /// Input01 begins 12 ids after Input00 (1627394049 + 12 = 1627394061), so its Max is
        /// 1627394064 and its LowLow is 1627394072. Its skipped offsets fall on 1627394062 and
        /// 1627394066.
        /// </summary>
        [ParameterBind(1627394061L, "Value")]
        [Exportable]
        public InputTypeEnumReduced Input01Type { get; set; }

        [ParameterBind(1627394063L, "Value")]
        [Exportable]
        public int Input01MinValue { get; set; }

        [ParameterBind(1627394064L, "Value")]
        [Exportable]
        public int Input01MaxValue { get; set; }

        [ParameterBind(1627394065L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        [ParameterBind(1627394067L, "Value")]
        [Exportable]
        public OpenLoopEnum Input01OpenLoopValue { get; set; }

        [ParameterBind(1627394068L, "Value")]
        [Exportable]
        public TrueFalseEnum Input01AlarmsEnabled { get; set; }

        [ParameterBind(1627394069L, "Value")]
        [Exportable]
        public int Input01AlarmsHighHigh { get; set; }

        [ParameterBind(1627394070L, "Value")]
        [Exportable]
        public int Input01AlarmHigh { get; set; }

        [ParameterBind(1627394071L, "Value")]
        [Exportable]
        public int Input01AlarmLow { get; set; }

        [ParameterBind(1627394072L, "Value")]
        [Exportable]
        public int Input01AlarmLowLow { get; set; }
        #endregion

        #region InputXType

        /// <summary>
        /// Base 1627394073, that is 1627394049 + 2 × 12.
        /// </summary>
        [ParameterBind(1627394073L, "Value")]
        [Exportable]
        public InputTypeEnumReduced Input02Type { get; set; }

        [ParameterBind(1627394075L, "Value")]
        [Exportable]
        public int Input02MinValue { get; set; }

        [ParameterBind(1627394076L, "Value")]
        [Exportable]
        public int Input02MaxValue { get; set; }

        [ParameterBind(1627394077L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        [ParameterBind(1627394079L, "Value")]
        [Exportable]
        public OpenLoopEnum Input02OpenLoopValue { get; set; }

        [ParameterBind(1627394080L, "Value")]
        [Exportable]
        public TrueFalseEnum Input02AlarmsEnabled { get; set; }

        [ParameterBind(1627394081L, "Value")]
        [Exportable]
        public int Input02AlarmsHighHigh { get; set; }

        [ParameterBind(1627394082L, "Value")]
        [Exportable]
        public int Input02AlarmHigh { get; set; }

        [ParameterBind(1627394083L, "Value")]
        [Exportable]
        public int Input02AlarmLow { get; set; }

        [ParameterBind(1627394084L, "Value")]
        [Exportable]
        public int Input02AlarmLowLow { get; set; }
        #endregion

        #region InputXType

        /// <summary>
        /// Base 1627394085, that is 1627394049 + 3 × 12.
        /// </summary>
        [ParameterBind(1627394085L, "Value")]
        [Exportable]
        public InputTypeEnumReduced Input03Type { get; set; }

        [ParameterBind(1627394087L, "Value")]
        [Exportable]
        public int Input03MinValue { get; set; }

        [ParameterBind(1627394088L, "Value")]
        [Exportable]
        public int Input03MaxValue { get; set; }

        [ParameterBind(1627394089L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        [ParameterBind(1627394091L, "Value")]
        [Exportable]
        public OpenLoopEnum Input03OpenLoopValue { get; set; }

        [ParameterBind(1627394092L, "Value")]
        [Exportable]
        public TrueFalseEnum Input03AlarmsEnabled { get; set; }

        [ParameterBind(1627394093L, "Value")]
        [Exportable]
        public int Input03AlarmsHighHigh { get; set; }

        [ParameterBind(1627394094L, "Value")]
        [Exportable]
        public int Input03AlarmHigh { get; set; }

        [ParameterBind(1627394095L, "Value")]
        [Exportable]
        public int Input03AlarmLow { get; set; }

        [ParameterBind(1627394096L, "Value")]
        [Exportable]
        public int Input03AlarmLowLow { get; set; }
        #endregion

        #region InputXType

        /// <summary>
        /// Base 1627394097, that is 1627394049 + 4 × 12.
        /// </summary>
        [ParameterBind(1627394097L, "Value")]
        [Exportable]
        public InputTypeEnumReduced Input04Type { get; set; }

        [ParameterBind(1627394099L, "Value")]
        [Exportable]
        public int Input04MinValue { get; set; }

        [ParameterBind(1627394100L, "Value")]
        [Exportable]
        public int Input04MaxValue { get; set; }

        [ParameterBind(1627394101L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        [ParameterBind(1627394103L, "Value")]
        [Exportable]
        public OpenLoopEnum Input04OpenLoopValue { get; set; }

        [ParameterBind(1627394104L, "Value")]
        [Exportable]
        public TrueFalseEnum Input04AlarmsEnabled { get; set; }

        [ParameterBind(1627394105L, "Value")]
        [Exportable]
        public int Input04AlarmsHighHigh { get; set; }

        [ParameterBind(1627394106L, "Value")]
        [Exportable]
        public int Input04AlarmHigh { get; set; }

        [ParameterBind(1627394107L, "Value")]
        [Exportable]
        public int Input04AlarmLow { get; set; }

        [ParameterBind(1627394108L, "Value")]
        [Exportable]
        public int Input04AlarmLowLow { get; set; }
        #endregion

        #region InputXType

        /// <summary>
        /// Base 1627394109, that is 1627394049 + 5 × 12.
        /// </summary>
        [ParameterBind(1627394109L, "Value")]
        [Exportable]
        public InputTypeEnumReduced Input05Type { get; set; }

        [ParameterBind(1627394111L, "Value")]
        [Exportable]
        public int Input05MinValue { get; set; }

        [ParameterBind(1627394112L, "Value")]
        [Exportable]
        public int Input05MaxValue { get; set; }

        [ParameterBind(1627394113L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        [ParameterBind(1627394115L, "Value")]
        [Exportable]
        public OpenLoopEnum Input05OpenLoopValue { get; set; }

        [ParameterBind(1627394116L, "Value")]
        [Exportable]
        public TrueFalseEnum Input05AlarmsEnabled { get; set; }

        [ParameterBind(1627394117L, "Value")]
        [Exportable]
        public int Input05AlarmsHighHigh { get; set; }

        [ParameterBind(1627394118L, "Value")]
        [Exportable]
        public int Input05AlarmHigh { get; set; }

        [ParameterBind(1627394119L, "Value")]
        [Exportable]
        public int Input05AlarmLow { get; set; }

        [ParameterBind(1627394120L, "Value")]
        [Exportable]
        public int Input05AlarmLowLow { get; set; }
        #endregion

        #region InputXType

        /// <summary>
        /// Base 1627394121, that is 1627394049 + 6 × 12.
        /// </summary>
        [ParameterBind(1627394121L, "Value")]
        [Exportable]
        public InputTypeEnumReduced Input06Type { get; set; }

        [ParameterBind(1627394123L, "Value")]
        [Exportable]
        public int Input06MinValue { get; set; }

        [ParameterBind(1627394124L, "Value")]
        [Exportable]
        public int Input06MaxValue { get; set; }

        [ParameterBind(1627394125L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        [ParameterBind(1627394127L, "Value")]
        [Exportable]
        public OpenLoopEnum Input06OpenLoopValue { get; set; }

        [ParameterBind(1627394128L, "Value")]
        [Exportable]
        public TrueFalseEnum Input06AlarmsEnabled { get; set; }

        [ParameterBind(1627394129L, "Value")]
        [Exportable]
        public int Input06AlarmsHighHigh { get; set; }

        [ParameterBind(1627394130L, "Value")]
        [Exportable]
        public int Input06AlarmHigh { get; set; }

        [ParameterBind(1627394131L, "Value")]
        [Exportable]
        public int Input06AlarmLow { get; set; }

        [ParameterBind(1627394132L, "Value")]
        [Exportable]
        public int Input06AlarmLowLow { get; set; }
        #endregion

        #region InputXType

        /// <summary>
        /// Last block: base 1627394133 = 1627394049 + 7 × 12. It ends at AlarmLowLow 1627394144,
        /// the highest id in this class.
        /// </summary>
        [ParameterBind(1627394133L, "Value")]
        [Exportable]
        public InputTypeEnumReduced Input07Type { get; set; }

        [ParameterBind(1627394135L, "Value")]
        [Exportable]
        public int Input07MinValue { get; set; }

        [ParameterBind(1627394136L, "Value")]
        [Exportable]
        public int Input07MaxValue { get; set; }

        [ParameterBind(1627394137L, "Value")]
        [Exportable]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        [ParameterBind(1627394139L, "Value")]
        [Exportable]
        public OpenLoopEnum Input07OpenLoopValue { get; set; }

        [ParameterBind(1627394140L, "Value")]
        [Exportable]
        public TrueFalseEnum Input07AlarmsEnabled { get; set; }

        [ParameterBind(1627394141L, "Value")]
        [Exportable]
        public int Input07AlarmsHighHigh { get; set; }

        [ParameterBind(1627394142L, "Value")]
        [Exportable]
        public int Input07AlarmHigh { get; set; }

        [ParameterBind(1627394143L, "Value")]
        [Exportable]
        public int Input07AlarmLow { get; set; }

        [ParameterBind(1627394144L, "Value")]
        [Exportable]
        public int Input07AlarmLowLow { get; set; }
        #endregion
        
        #region IDeviceBinding Members

        /// <summary>
        /// Null until SetDeviceBinding runs. The private setter makes that method the only writer.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Keeps the given reference as is, and a later call replaces it. None of the parameter
        /// properties in this class read it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }
}
