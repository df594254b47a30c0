/*
 * Binds NJ6005 per-channel settings to enum-typed properties for the Nexto.CYTATRO connector,
 * exported as NJ6005_Parameters. Six inputs take two consecutive parameters each, then four
 * outputs take one each. The numbers therefore run without gaps from 1627394048 to 1627394063.
 * Every property binds a whole value, and none of them splits a parameter into bits.
 */
using _3S.ElreVia.Core.Objects;

using CodeBase.DeviceBinding;

using ImportExport.Attributes;

using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// Binds the NJ6005 configuration.
    /// </summary>
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ6005),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ6005_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ6005ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Each input's type parameter comes one number before its filter parameter, for example
        /// 1627394048 before 1627394049.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input00Type { get; set; }

        /// <summary>
        /// For input n the type parameter is 1627394048 + 2n and the filter parameter is one more;
        /// for n = 0 the filter is 1627394049.
        /// </summary>
        [ParameterBind(1627394049, "Value")]
        [Exportable]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        [ParameterBind(1627394050, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input01Type { get; set; }

        [ParameterBind(1627394051, "Value")]
        [Exportable]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        [ParameterBind(1627394052, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input02Type { get; set; }

        [ParameterBind(1627394053, "Value")]
        [Exportable]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        [ParameterBind(1627394054, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input03Type { get; set; }

        [ParameterBind(1627394055, "Value")]
        [Exportable]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        [ParameterBind(1627394056, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input04Type { get; set; }

        [ParameterBind(1627394057, "Value")]
        [Exportable]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        /// <summary>
        /// For input 5: 1627394048 + 2·5 = 1627394058 for the type, and 1627394059 for the filter,
        /// which is the last input parameter.
        /// </summary>
        [ParameterBind(1627394058, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input05Type { get; set; }

        [ParameterBind(1627394059, "Value")]
        [Exportable]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        /// <summary>
        /// Output types bind whole parameter values; their parameter numbers follow the inputs'.
        /// </summary>
        [ParameterBind(1627394060, "Value")]
        [Exportable]
        public OutputTypeEnum Output10Type { get; set; }

        /// <summary>
        /// Output names start at 10: Output1k uses 1627394060 + k, so Output11 is 1627394061 and
        /// Output13 is 1627394063.
        /// </summary>
        [ParameterBind(1627394061, "Value")]
        [Exportable]
        public OutputTypeEnum Output11Type { get; set; }

        [ParameterBind(1627394062, "Value")]
        [Exportable]
        public OutputTypeEnum Output12Type { get; set; }

        [ParameterBind(1627394063, "Value")]
        [Exportable]
        public OutputTypeEnum Output13Type { get; set; }

        /// <summary>
        /// Stays null until SetDeviceBinding runs.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the given meta object and replaces any earlier one; no other state changes.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
