/*
 * Declares the parameter set of the NX1001 module as plain properties. Each property carries the
 * identifier of a device parameter and a path inside that parameter's value, and the class has no
 * reading or writing logic of its own. Whole-value parameters become an enum or int property.
 * Bit-field parameters are spread over several bool properties that share one identifier and
 * differ only in their bit path. Every bound property is marked exportable, and the class exports
 * under the NX1001_Parameters name with common extra fields. Its only behaviour is storing the
 * meta object passed to SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    #region Parameter Binding for the NX1001 module
    [DeviceBind(typeof(NX1001), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX1001_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX1001ParametersBinding : IDeviceBinding
    {
        #region Binding
        [ParameterBind(0x61001000, "Value")]
        [Exportable]
        public OperatingModeEnum OperatingMode { get; set; }

        /// <summary>
        /// Bits 0 to 15 of 0x61001001 are split over sixteen bool properties, one per bit in order.
        /// Editing one bit path alone can put two properties on the same bit or leave a bit with no
        /// property.
        /// </summary>
        [ParameterBind(0x61001001, "Value/Bit0")]
        [Exportable]
        public bool InputFilter00 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit1")]
        [Exportable]
        public bool InputFilter01 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit2")]
        [Exportable]
        public bool InputFilter02 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit3")]
        [Exportable]
        public bool InputFilter03 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit4")]
        [Exportable]
        public bool InputFilter04 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit5")]
        [Exportable]
        public bool InputFilter05 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit6")]
        [Exportable]
        public bool InputFilter06 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit7")]
        [Exportable]
        public bool InputFilter07 { get; set; }

        /// <summary>
        /// The name suffix jumps from 07 to 10 here while the bit keeps counting up. So
        /// InputFilter10 is Bit8, InputFilter13 is Bit11 and InputFilter17 is Bit15.
        /// </summary>
        [ParameterBind(0x61001001, "Value/Bit8")]
        [Exportable]
        public bool InputFilter10 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit9")]
        [Exportable]
        public bool InputFilter11 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit10")]
        [Exportable]
        public bool InputFilter12 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit11")]
        [Exportable]
        public bool InputFilter13 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit12")]
        [Exportable]
        public bool InputFilter14 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit13")]
        [Exportable]
        public bool InputFilter15 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit14")]
        [Exportable]
        public bool InputFilter16 { get; set; }

        [ParameterBind(0x61001001, "Value/Bit15")]
        [Exportable]
        public bool InputFilter17 { get; set; }

        [ParameterBind(0x61001002, "Value")]
        [Exportable]
        public int InputFilterTimeConstant { get; set; }

        /// <summary>
        /// Only bits 0 to 7 of 0x61001003 are bound, one PulseCatch property per bit, where the
        /// input filter field above uses sixteen bits.
        /// </summary>
        [ParameterBind(0x61001003, "Value/Bit0")]
        [Exportable]
        public bool PulseCatch00 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit1")]
        [Exportable]
        public bool PulseCatch01 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit2")]
        [Exportable]
        public bool PulseCatch02 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit3")]
        [Exportable]
        public bool PulseCatch03 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit4")]
        [Exportable]
        public bool PulseCatch04 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit5")]
        [Exportable]
        public bool PulseCatch05 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit6")]
        [Exportable]
        public bool PulseCatch06 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit7")]
        [Exportable]
        public bool PulseCatch07 { get; set; }

        [ParameterBind(0x61001004, "Value")]
        [Exportable]
        public int PulseElongationTimeConstant { get; set; }

        /// <summary>
        /// Only Bit2 of 0x61001005 is bound, and no property in this class names another bit of
        /// that parameter.
        /// </summary>
        [ParameterBind(0x61001005, "Value/Bit2")]
        [Exportable]
        public bool Input02 { get; set; }

        #endregion

        #region Implementation of IDeviceBinding Interfaces
        /// <summary>
        /// Null until SetDeviceBinding runs. The private setter makes that method the only writer.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion
    }
    #endregion
}
