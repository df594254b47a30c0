/*
 * Exposes the NX1001 module's configuration parameters for the Nexto.CYTATRO connector as typed
 * properties. Each property carries a ParameterBindAttribute that names a parameter id and a path
 * inside that parameter. A plain "Value" path binds a whole enum or int property. A "Value/BitN"
 * path splits one parameter into separate bool flags. SetDeviceBinding stores the meta object that
 * the binding belongs to.
 */
using DeviceBinding;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBindAttribute(typeof(ShapeControllers.Modules.NX1001), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    public class NX1001ParametersBinding : IDeviceBinding
    {
        [ParameterBindAttribute(1627394048, "Value")]
        public OperatingModeEnum OperatingMode { get; set; }

        /// <summary>
        /// Parameter 1627394049 is split across sixteen bools, Bit0 to Bit15. The name suffix is
        /// not the bit index: InputFilter10 maps to Bit8 and InputFilter17 maps to Bit15.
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

        [ParameterBindAttribute(1627394049, "Value/Bit8")]
        public bool InputFilter10 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit9")]
        public bool InputFilter11 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit10")]
        public bool InputFilter12 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit11")]
        public bool InputFilter13 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit12")]
        public bool InputFilter14 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit13")]
        public bool InputFilter15 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit14")]
        public bool InputFilter16 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit15")]
        public bool InputFilter17 { get; set; }

        /// <summary>
        /// Bound as a whole int, unlike the bit-split flag parameters around it.
        /// </summary>
        [ParameterBindAttribute(1627394050, "Value")]
        public int InputFilterTimeConstant { get; set; }

        /// <summary>
        /// Only Bit0 to Bit7 of parameter 1627394051 are bound, which gives eight flags here
        /// against sixteen for the input filter.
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
        /// Only bit 2 of parameter 1627394053 is bound. Its other bits have no property in this
        /// class.
        /// </summary>
        [ParameterBindAttribute(1627394053, "Value/Bit2")]
        public bool Input02 { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding runs. The private setter leaves that method as the only way
        /// to assign it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the given meta object as it is and replaces any earlier one. A null argument is
        /// stored without a check.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
