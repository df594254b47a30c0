/*
 * Exposes the NX1005 module's configuration parameters for the Nexto.CYTATRO connector as
 * properties tagged with ParameterBindAttribute ids and paths. Ids 1627394048 to 1627394053 follow
 * the NX1001 layout, except that only eight input-filter bits are bound. Two eight-bit fail-safe
 * parameters, 1627394054 and 1627394055, are added after them. Whole "Value" paths feed enum and
 * int properties, and "Value/BitN" paths feed single bools. SetDeviceBinding records the owning
 * meta object.
 */
using DeviceBinding;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBindAttribute(typeof(ShapeControllers.Modules.NX1005), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    public class NX1005ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Whole-value binding of parameter 1627394048 to an enum property.
        /// </summary>
        [ParameterBindAttribute(1627394048, "Value")]
        public OperatingModeEnum OperatingMode { get; set; }

        /// <summary>
        /// Eight flags, Bit0 to Bit7, of parameter 1627394049. The NX1001 binding also maps Bit8 to
        /// Bit15 of the same id, but this class does not.
        /// </summary>
        [ParameterBindAttribute(1627394049, "Value/Bit0")]
        public bool InputFilter00 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit1")]
        public bool InputFilter01 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit2")]
        public bool InputFilter02 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit3")]
        public bool InputFilter03 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit4")]
        public bool InputFilter04 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit5")]
        public bool InputFilter05 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit6")]
        public bool InputFilter06 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit7")]
        public bool InputFilter07 { get; set; }

        /// <summary>
        /// Whole-value int binding, not split into bits.
        /// </summary>
        [ParameterBindAttribute(1627394050, "Value")]
        public int InputFilterTimeConstant { get; set; }

        /// <summary>
        /// Bit-per-property flags of parameter 1627394051. Here the suffixes 00 to 07 match Bit0 to
        /// Bit7 directly.
        /// </summary>
        [ParameterBindAttribute(1627394051, "Value/Bit0")]
        public bool PulseCatch00 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit1")]
        public bool PulseCatch01 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit2")]
        public bool PulseCatch02 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit3")]
        public bool PulseCatch03 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit4")]
        public bool PulseCatch04 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit5")]
        public bool PulseCatch05 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit6")]
        public bool PulseCatch06 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit7")]
        public bool PulseCatch07 { get; set; }


        [ParameterBindAttribute(1627394052, "Value")]
        public int PulseElongationTimeConstant { get; set; }

        /// <summary>
        /// This is the only bound bit of parameter 1627394053.
        /// </summary>
        [ParameterBindAttribute(1627394053, "Value/Bit2")]
        public bool Input02 { get; set; }
        /// <summary>
        /// Parameter 1627394054 is split into eight bools, one per bit. The FailSafeOutput flags
        /// use the next id, 1627394055, with the same bit order. So FailSafeConfigOutput03 and
        /// FailSafeOutput03 both sit on Bit3, one in each of the two parameters.
        /// </summary>
        [ParameterBindAttribute(1627394054, "Value/Bit0")]
        public bool FailSafeConfigOutput00 { get; set; }

        [ParameterBindAttribute(1627394054, "Value/Bit1")]
        public bool FailSafeConfigOutput01 { get; set; }

        [ParameterBindAttribute(1627394054, "Value/Bit2")]
        public bool FailSafeConfigOutput02 { get; set; }

        [ParameterBindAttribute(1627394054, "Value/Bit3")]
        public bool FailSafeConfigOutput03 { get; set; }

        [ParameterBindAttribute(1627394054, "Value/Bit4")]
        public bool FailSafeConfigOutput04 { get; set; }

        [ParameterBindAttribute(1627394054, "Value/Bit5")]
        public bool FailSafeConfigOutput05 { get; set; }

        [ParameterBindAttribute(1627394054, "Value/Bit6")]
        public bool FailSafeConfigOutput06 { get; set; }

        [ParameterBindAttribute(1627394054, "Value/Bit7")]
        public bool FailSafeConfigOutput07 { get; set; }

        /// <summary>
        /// Eight flags on Bit0 to Bit7 of parameter 1627394055. No property binds any higher bit.
        /// </summary>
        [ParameterBindAttribute(1627394055, "Value/Bit0")]
        public bool FailSafeOutput00 { get; set; }

        [ParameterBindAttribute(1627394055, "Value/Bit1")]
        public bool FailSafeOutput01 { get; set; }

        [ParameterBindAttribute(1627394055, "Value/Bit2")]
        public bool FailSafeOutput02 { get; set; }

        [ParameterBindAttribute(1627394055, "Value/Bit3")]
        public bool FailSafeOutput03 { get; set; }

        [ParameterBindAttribute(1627394055, "Value/Bit4")]
        public bool FailSafeOutput04 { get; set; }

        [ParameterBindAttribute(1627394055, "Value/Bit5")]
        public bool FailSafeOutput05 { get; set; }

        [ParameterBindAttribute(1627394055, "Value/Bit6")]
        public bool FailSafeOutput06 { get; set; }

        [ParameterBindAttribute(1627394055, "Value/Bit7")]
        public bool FailSafeOutput07 { get; set; }

        /// <summary>
        /// Stays null until SetDeviceBinding is called. Only that method can assign it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Assigns the argument directly with no null check. A second call replaces the first
        /// value.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
