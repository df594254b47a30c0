/*
 * Binds the NX6014 configuration to numbered parameters. One module-wide noise filter sits at
 * 0x61001000. Then eight inputs each take five consecutive IDs, for type, minimum, maximum,
 * digital filter and open-loop value. Input n's type is at 0x61001001 plus 5n and its other four
 * settings follow in that order. Input 06 thus starts at 0x61001001 + 30 = 0x6100101F, and input
 * 07 ends at 0x61001028. All properties bind the whole parameter through "Value", and
 * SetDeviceBinding only keeps the meta object.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6014), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NX6014ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// This binding has only one module-wide setting, while NX6010 and NX6020 also carry a
        /// temperature unit. The per-input blocks therefore start one ID earlier, at 0x61001001.
        /// </summary>
        [ParameterBind(0x61001000, "Value")]
        public FilterEnumExtended NoiseSuppressionFilter { get; set; }

        [ParameterBind(0x61001001, "Value")]
        public InputTypeHartEnum Input00Type { get; set; }

        /// <summary>
        /// Minimum and maximum are the only int settings per input and take the second and third
        /// slots of each block. For input 00 they are 0x61001002 and 0x61001003.
        /// </summary>
        [ParameterBind(0x61001002, "Value")]
        public int Input00MinValue { get; set; }

        [ParameterBind(0x61001003, "Value")]
        public int Input00MaxValue { get; set; }

        [ParameterBind(0x61001004, "Value")]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        /// <summary>
        /// The open-loop value closes each five-ID block, and the next input's type follows at the
        /// very next ID, here 0x61001006.
        /// </summary>
        [ParameterBind(0x61001005, "Value")]
        public OpenLoopEnum Input00OpenLoopValue { get; set; }

        [ParameterBind(0x61001006, "Value")]
        public InputTypeHartEnum Input01Type { get; set; }

        [ParameterBind(0x61001007, "Value")]
        public int Input01MinValue { get; set; }

        [ParameterBind(0x61001008, "Value")]
        public int Input01MaxValue { get; set; }

        [ParameterBind(0x61001009, "Value")]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        [ParameterBind(0x6100100A, "Value")]
        public OpenLoopEnum Input01OpenLoopValue { get; set; }

        [ParameterBind(0x6100100B, "Value")]
        public InputTypeHartEnum Input02Type { get; set; }

        [ParameterBind(0x6100100C, "Value")]
        public int Input02MinValue { get; set; }

        [ParameterBind(0x6100100D, "Value")]
        public int Input02MaxValue { get; set; }

        [ParameterBind(0x6100100E, "Value")]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        [ParameterBind(0x6100100F, "Value")]
        public OpenLoopEnum Input02OpenLoopValue { get; set; }

        [ParameterBind(0x61001010, "Value")]
        public InputTypeHartEnum Input03Type { get; set; }

        [ParameterBind(0x61001011, "Value")]
        public int Input03MinValue { get; set; }

        [ParameterBind(0x61001012, "Value")]
        public int Input03MaxValue { get; set; }

        [ParameterBind(0x61001013, "Value")]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        [ParameterBind(0x61001014, "Value")]
        public OpenLoopEnum Input03OpenLoopValue { get; set; }

        [ParameterBind(0x61001015, "Value")]
        public InputTypeHartEnum Input04Type { get; set; }

        [ParameterBind(0x61001016, "Value")]
        public int Input04MinValue { get; set; }

        [ParameterBind(0x61001017, "Value")]
        public int Input04MaxValue { get; set; }

        [ParameterBind(0x61001018, "Value")]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        [ParameterBind(0x61001019, "Value")]
        public OpenLoopEnum Input04OpenLoopValue { get; set; }

        /// <summary>
        /// Input 05 starts at 0x61001001 + 25 = 0x6100101A for its type and runs through 0x6100101E
        /// for its open-loop value.
        /// </summary>
        [ParameterBind(0x6100101A, "Value")]
        public InputTypeHartEnum Input05Type { get; set; }

        [ParameterBind(0x6100101B, "Value")]
        public int Input05MinValue { get; set; }

        [ParameterBind(0x6100101C, "Value")]
        public int Input05MaxValue { get; set; }

        [ParameterBind(0x6100101D, "Value")]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        [ParameterBind(0x6100101E, "Value")]
        public OpenLoopEnum Input05OpenLoopValue { get; set; }

        [ParameterBind(0x6100101F, "Value")]
        public InputTypeHartEnum Input06Type { get; set; }

        [ParameterBind(0x61001020, "Value")]
        public int Input06MinValue { get; set; }

        [ParameterBind(0x61001021, "Value")]
        public int Input06MaxValue { get; set; }

        [ParameterBind(0x61001022, "Value")]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        [ParameterBind(0x61001023, "Value")]
        public OpenLoopEnum Input06OpenLoopValue { get; set; }

        [ParameterBind(0x61001024, "Value")]
        public InputTypeHartEnum Input07Type { get; set; }

        [ParameterBind(0x61001025, "Value")]
        public int Input07MinValue { get; set; }

        [ParameterBind(0x61001026, "Value")]
        public int Input07MaxValue { get; set; }

        [ParameterBind(0x61001027, "Value")]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        [ParameterBind(0x61001028, "Value")]
        public OpenLoopEnum Input07OpenLoopValue { get; set; }

        /// <summary>
        /// Set only through SetDeviceBinding; null before that call.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }
    }
}
