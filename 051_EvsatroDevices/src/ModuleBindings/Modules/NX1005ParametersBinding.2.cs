/*
 * Declares the NX1005 module's parameters as properties bound by identifier and value path, with
 * no logic beyond storing the meta object passed to SetDeviceBinding. It follows the NX1001 layout
 * for identifiers 0x61001000 through 0x61001005, except that the input filter field covers only
 * bits 0 to 7. It also adds two fail-safe bit fields at 0x61001006 and 0x61001007. Each bit field
 * is spread over eight bool properties that share one identifier. Every property is exportable
 * under the NX1005_Parameters export name.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    #region Parameter Binding for the NX1005 module
    [DeviceBind(typeof(NX1005), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX1005_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX1005ParametersBinding : IDeviceBinding
    {
        #region Binding
        /// <summary>
        /// OperatingMode takes the whole value of 0x61001000 as an OperatingModeEnum instead of
        /// splitting it into bits.
        /// </summary>
        [ParameterBind(0x61001000, "Value")]
        [Exportable]
        public OperatingModeEnum OperatingMode { get; set; }

        /// <summary>
        /// Bits 0 to 7 of 0x61001001 map one to one onto InputFilter00 through InputFilter07. No
        /// property here binds bit 8 or above of that parameter.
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
        /// This whole-value parameter is bound as an int, and this class applies no range check to
        /// it.
        /// </summary>
        [ParameterBind(0x61001002, "Value")]
        [Exportable]
        public int InputFilterTimeConstant { get; set; }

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
        /// Only Bit2 of 0x61001005 is bound. The other bits of that parameter have no property in
        /// this class.
        /// </summary>
        [ParameterBind(0x61001005, "Value/Bit2")]
        [Exportable]
        public bool Input02 { get; set; }

        /// <summary>
        /// 0x61001006 holds one bit per output, with Bit0 on FailSafeConfigOutput00 through Bit7 on
        /// FailSafeConfigOutput07. These bits stay separate from the matching bits of 0x61001007
        /// below.
        /// </summary>
        [ParameterBind(0x61001006, "Value/Bit0")]
        [Exportable]
        public bool FailSafeConfigOutput00 { get; set; }

        [ParameterBind(0x61001006, "Value/Bit1")]
        [Exportable]
        public bool FailSafeConfigOutput01 { get; set; }

        [ParameterBind(0x61001006, "Value/Bit2")]
        [Exportable]
        public bool FailSafeConfigOutput02 { get; set; }

        [ParameterBind(0x61001006, "Value/Bit3")]
        [Exportable]
        public bool FailSafeConfigOutput03 { get; set; }

        [ParameterBind(0x61001006, "Value/Bit4")]
        [Exportable]
        public bool FailSafeConfigOutput04 { get; set; }

        [ParameterBind(0x61001006, "Value/Bit5")]
        [Exportable]
        public bool FailSafeConfigOutput05 { get; set; }

        [ParameterBind(0x61001006, "Value/Bit6")]
        [Exportable]
        public bool FailSafeConfigOutput06 { get; set; }

        [ParameterBind(0x61001006, "Value/Bit7")]
        [Exportable]
        public bool FailSafeConfigOutput07 { get; set; }

        /// <summary>
        /// The second fail-safe field, 0x61001007, pairs bit for bit with 0x61001006. So
        /// FailSafeOutput03 and FailSafeConfigOutput03 each sit on Bit3 of their own parameter.
        /// </summary>
        [ParameterBind(0x61001007, "Value/Bit0")]
        [Exportable]
        public bool FailSafeOutput00 { get; set; }

        [ParameterBind(0x61001007, "Value/Bit1")]
        [Exportable]
        public bool FailSafeOutput01 { get; set; }

        [ParameterBind(0x61001007, "Value/Bit2")]
        [Exportable]
        public bool FailSafeOutput02 { get; set; }

        [ParameterBind(0x61001007, "Value/Bit3")]
        [Exportable]
        public bool FailSafeOutput03 { get; set; }

        [ParameterBind(0x61001007, "Value/Bit4")]
        [Exportable]
        public bool FailSafeOutput04 { get; set; }

        [ParameterBind(0x61001007, "Value/Bit5")]
        [Exportable]
        public bool FailSafeOutput05 { get; set; }

        [ParameterBind(0x61001007, "Value/Bit6")]
        [Exportable]
        public bool FailSafeOutput06 { get; set; }

        [ParameterBind(0x61001007, "Value/Bit7")]
        [Exportable]
        public bool FailSafeOutput07 { get; set; }
        #endregion

        #region Implementation of IDeviceBinding Interfaces
        /// <summary>
        /// Stays null until SetDeviceBinding assigns it. The private setter leaves that method as
        /// the only writer.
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
