/*
 * Binds NJ1005 configuration parameters to typed properties for the Nexto.CYTATRO connector,
 * exported as NJ1005_Parameters. The parameters are numbered without gaps from 1627394048 to
 * 1627394055. Four of them are split into eight bool properties each, one per bit from Bit0 to
 * Bit7, and parameter 1627394053 gives up one bit. The operating mode and the two time constants
 * take whole values. SetDeviceBinding only records the meta object.
 */
using _3S.ElreVia.Core.Objects;

using CodeBase.DeviceBinding;

using ImportExport.Attributes;

using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ1005),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ1005_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ1005ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Takes the whole value of the first parameter number as an OperatingModeEnum.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        [Exportable]
        public OperatingModeEnum OperatingMode { get; set; }

        /// <summary>
        /// Bits 0 to 7 of parameter 1627394049 map in order to InputFilter00 through InputFilter07,
        /// so each two-digit suffix equals its bit index.
        /// </summary>
        [ParameterBind(1627394049, "Value/Bit0")]
        [Exportable]
        public bool InputFilter00 { get; set; }

        [ParameterBind(1627394049, "Value/Bit1")]
        [Exportable]
        public bool InputFilter01 { get; set; }

        [ParameterBind(1627394049, "Value/Bit2")]
        [Exportable]
        public bool InputFilter02 { get; set; }

        [ParameterBind(1627394049, "Value/Bit3")]
        [Exportable]
        public bool InputFilter03 { get; set; }

        [ParameterBind(1627394049, "Value/Bit4")]
        [Exportable]
        public bool InputFilter04 { get; set; }

        [ParameterBind(1627394049, "Value/Bit5")]
        [Exportable]
        public bool InputFilter05 { get; set; }

        [ParameterBind(1627394049, "Value/Bit6")]
        [Exportable]
        public bool InputFilter06 { get; set; }

        [ParameterBind(1627394049, "Value/Bit7")]
        [Exportable]
        public bool InputFilter07 { get; set; }

        /// <summary>
        /// This whole-value parameter sits between the filter bits and the pulse-catch bits in the
        /// numbering.
        /// </summary>
        [ParameterBind(1627394050, "Value")]
        [Exportable]
        public int InputFilterTimeConstant { get; set; }

        /// <summary>
        /// Pulse catch repeats the input-filter bit layout on parameter 1627394051, so PulseCatch05
        /// is Bit5 of that parameter.
        /// </summary>
        [ParameterBind(1627394051, "Value/Bit0")]
        [Exportable]
        public bool PulseCatch00 { get; set; }

        [ParameterBind(1627394051, "Value/Bit1")]
        [Exportable]
        public bool PulseCatch01 { get; set; }

        [ParameterBind(1627394051, "Value/Bit2")]
        [Exportable]
        public bool PulseCatch02 { get; set; }

        [ParameterBind(1627394051, "Value/Bit3")]
        [Exportable]
        public bool PulseCatch03 { get; set; }

        [ParameterBind(1627394051, "Value/Bit4")]
        [Exportable]
        public bool PulseCatch04 { get; set; }

        [ParameterBind(1627394051, "Value/Bit5")]
        [Exportable]
        public bool PulseCatch05 { get; set; }

        [ParameterBind(1627394051, "Value/Bit6")]
        [Exportable]
        public bool PulseCatch06 { get; set; }

        [ParameterBind(1627394051, "Value/Bit7")]
        [Exportable]
        public bool PulseCatch07 { get; set; }

        /// <summary>
        /// Takes a whole value, like InputFilterTimeConstant, but from parameter 1627394052.
        /// </summary>
        [ParameterBind(1627394052, "Value")]
        [Exportable]
        public int PulseElongationTimeConstant { get; set; }

        /// <summary>
        /// Only Bit2 of parameter 1627394053 is bound; its other bits have no property in this
        /// class.
        /// </summary>
        [ParameterBind(1627394053, "Value/Bit2")]
        [Exportable]
        public bool Input02 { get; set; }

        /// <summary>
        /// Bits 0 to 7 of parameter 1627394054 map to FailSafeConfigOutput00 through 07, one bit
        /// each, with the suffix equal to the bit index.
        /// </summary>
        [ParameterBind(1627394054, "Value/Bit0")]
        [Exportable]
        public bool FailSafeConfigOutput00 { get; set; }

        [ParameterBind(1627394054, "Value/Bit1")]
        [Exportable]
        public bool FailSafeConfigOutput01 { get; set; }

        [ParameterBind(1627394054, "Value/Bit2")]
        [Exportable]
        public bool FailSafeConfigOutput02 { get; set; }

        [ParameterBind(1627394054, "Value/Bit3")]
        [Exportable]
        public bool FailSafeConfigOutput03 { get; set; }

        [ParameterBind(1627394054, "Value/Bit4")]
        [Exportable]
        public bool FailSafeConfigOutput04 { get; set; }

        [ParameterBind(1627394054, "Value/Bit5")]
        [Exportable]
        public bool FailSafeConfigOutput05 { get; set; }

        [ParameterBind(1627394054, "Value/Bit6")]
        [Exportable]
        public bool FailSafeConfigOutput06 { get; set; }

        [ParameterBind(1627394054, "Value/Bit7")]
        [Exportable]
        public bool FailSafeConfigOutput07 { get; set; }

        /// <summary>
        /// Parameter 1627394055 repeats the same eight-bit layout for the FailSafeOutput
        /// properties, so FailSafeOutput03 is Bit3 of 1627394055.
        /// </summary>
        [ParameterBind(1627394055, "Value/Bit0")]
        [Exportable]
        public bool FailSafeOutput00 { get; set; }

        [ParameterBind(1627394055, "Value/Bit1")]
        [Exportable]
        public bool FailSafeOutput01 { get; set; }

        [ParameterBind(1627394055, "Value/Bit2")]
        [Exportable]
        public bool FailSafeOutput02 { get; set; }

        [ParameterBind(1627394055, "Value/Bit3")]
        [Exportable]
        public bool FailSafeOutput03 { get; set; }

        [ParameterBind(1627394055, "Value/Bit4")]
        [Exportable]
        public bool FailSafeOutput04 { get; set; }

        [ParameterBind(1627394055, "Value/Bit5")]
        [Exportable]
        public bool FailSafeOutput05 { get; set; }

        [ParameterBind(1627394055, "Value/Bit6")]
        [Exportable]
        public bool FailSafeOutput06 { get; set; }

        [ParameterBind(1627394055, "Value/Bit7")]
        [Exportable]
        public bool FailSafeOutput07 { get; set; }

        /// <summary>
        /// Holds the meta object passed to SetDeviceBinding and stays null until that call.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Overwrites MetaObject with whatever is passed, null included, and does nothing else.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
