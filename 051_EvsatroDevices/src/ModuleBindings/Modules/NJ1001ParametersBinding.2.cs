/*
 * Binds NJ1001 configuration parameters to typed properties for the Nexto.CYTATRO connector and
 * marks each one for export as NJ1001_Parameters. Sixteen bool properties each map to one bit of
 * parameter 1627394049. One int takes the whole value of parameter 1627394050. SetDeviceBinding is
 * the only method and just records the meta object it is given.
 */
using _3S.ElreVia.Core.Objects;

using CodeBase.DeviceBinding;

using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ1001),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ1001_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ1001ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// The path after the parameter number selects one bit of its value, so these sixteen
        /// properties all share a single parameter.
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
        /// Names jump from 07 to 10 while the bit index keeps counting: InputFilter10 is Bit8, and
        /// InputFilter17 is Bit15.
        /// </summary>
        [ParameterBind(1627394049, "Value/Bit8")]
        [Exportable]
        public bool InputFilter10 { get; set; }

        [ParameterBind(1627394049, "Value/Bit9")]
        [Exportable]
        public bool InputFilter11 { get; set; }

        [ParameterBind(1627394049, "Value/Bit10")]
        [Exportable]
        public bool InputFilter12 { get; set; }

        [ParameterBind(1627394049, "Value/Bit11")]
        [Exportable]
        public bool InputFilter13 { get; set; }

        [ParameterBind(1627394049, "Value/Bit12")]
        [Exportable]
        public bool InputFilter14 { get; set; }

        [ParameterBind(1627394049, "Value/Bit13")]
        [Exportable]
        public bool InputFilter15 { get; set; }

        [ParameterBind(1627394049, "Value/Bit14")]
        [Exportable]
        public bool InputFilter16 { get; set; }

        [ParameterBind(1627394049, "Value/Bit15")]
        [Exportable]
        public bool InputFilter17 { get; set; }

        /// <summary>
        /// Binds the whole value of the next parameter number rather than a single bit.
        /// </summary>
        [ParameterBind(1627394050, "Value")]
        [Exportable]
        public int InputFilterTimeConstant { get; set; }

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the given meta object and replaces any earlier one; nothing is checked, so null
        /// is kept as passed.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
