/*
 * Declares two attribute-driven bindings for the NJ6000 module. Both use the same device type and
 * the Nexto.CYTATRO connector. The mapping binding adds nothing to IOMappingAbstract except a
 * constant IsDigital. The parameter binding exposes one exportable property per device parameter,
 * and ParameterBind ties each one to a numeric id and its "Value" field. Neither class holds
 * transfer logic, and the parameter class's MetaObject stays null until SetDeviceBinding is
 * called.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// The IOMappingBind below has the same first argument as the NJ6020 mapping binding, but its
    /// second argument is 16 where NJ6020 has 8.
    /// </summary>
    [DeviceBind(typeof(NJ6000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(33554434, 16)]
    [DeviceExportable("NJ6000_Mappings", true)]
    public class NJ6000MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// This is always false and has no state behind it, so every instance gives IIoSimulator
        /// callers the same answer.
        /// </summary>
        public bool IsDigital => false;
    }

    [DeviceBind(typeof(NJ6000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ6000_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ6000ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// This uses the same id as NJ6020's NoiseSuppressionFilter, but binds FilterEnumExtended
        /// where NJ6020 binds FilterEnum.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        [Exportable]
        public FilterEnumExtended NoiseSuppressionFilter { get; set; }

        /// <summary>
        /// Per-input ids use a stride of 12. Input n's Type is 1627394049 + 12n, MinValue is +2,
        /// MaxValue is +3, DigitalFilter is +4 and OpenLoopValue is +6. For input 03, the block
        /// starts at 1627394049 + 36 = 1627394085 and ends at 1627394091. Offsets +1 and +5 inside
        /// each block have no property in this class.
        /// </summary>
        [ParameterBind(1627394049, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input00Type { get; set; }

        /// <summary>
        /// This is stored as a plain int, and nothing in this class compares it with
        /// Input00MaxValue.
        /// </summary>
        [ParameterBind(1627394051, "Value")]
        [Exportable]
        public int Input00MinValue { get; set; }

        [ParameterBind(1627394052, "Value")]
        [Exportable]
        public int Input00MaxValue { get; set; }

        [ParameterBind(1627394053, "Value")]
        [Exportable]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }

        [ParameterBind(1627394055, "Value")]
        [Exportable]
        public OpenLoopEnum Input00OpenLoopValue { get; set; }

        [ParameterBind(1627394061, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input01Type { get; set; }

        [ParameterBind(1627394063, "Value")]
        [Exportable]
        public int Input01MinValue { get; set; }

        [ParameterBind(1627394064, "Value")]
        [Exportable]
        public int Input01MaxValue { get; set; }

        [ParameterBind(1627394065, "Value")]
        [Exportable]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }

        [ParameterBind(1627394067, "Value")]
        [Exportable]
        public OpenLoopEnum Input01OpenLoopValue { get; set; }

        [ParameterBind(1627394073, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input02Type { get; set; }

        [ParameterBind(1627394075, "Value")]
        [Exportable]
        public int Input02MinValue { get; set; }

        [ParameterBind(1627394076, "Value")]
        [Exportable]
        public int Input02MaxValue { get; set; }

        [ParameterBind(1627394077, "Value")]
        [Exportable]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }

        [ParameterBind(1627394079, "Value")]
        [Exportable]
        public OpenLoopEnum Input02OpenLoopValue { get; set; }

        [ParameterBind(1627394085, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input03Type { get; set; }

        [ParameterBind(1627394087, "Value")]
        [Exportable]
        public int Input03MinValue { get; set; }

        [ParameterBind(1627394088, "Value")]
        [Exportable]
        public int Input03MaxValue { get; set; }

        [ParameterBind(1627394089, "Value")]
        [Exportable]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }

        [ParameterBind(1627394091, "Value")]
        [Exportable]
        public OpenLoopEnum Input03OpenLoopValue { get; set; }

        [ParameterBind(1627394097, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input04Type { get; set; }

        [ParameterBind(1627394099, "Value")]
        [Exportable]
        public int Input04MinValue { get; set; }

        [ParameterBind(1627394100, "Value")]
        [Exportable]
        public int Input04MaxValue { get; set; }

        [ParameterBind(1627394101, "Value")]
        [Exportable]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }

        [ParameterBind(1627394103, "Value")]
        [Exportable]
        public OpenLoopEnum Input04OpenLoopValue { get; set; }

        [ParameterBind(1627394109, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input05Type { get; set; }

        [ParameterBind(1627394111, "Value")]
        [Exportable]
        public int Input05MinValue { get; set; }

        [ParameterBind(1627394112, "Value")]
        [Exportable]
        public int Input05MaxValue { get; set; }

        [ParameterBind(1627394113, "Value")]
        [Exportable]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }

        [ParameterBind(1627394115, "Value")]
        [Exportable]
        public OpenLoopEnum Input05OpenLoopValue { get; set; }

        [ParameterBind(1627394121, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input06Type { get; set; }

        [ParameterBind(1627394123, "Value")]
        [Exportable]
        public int Input06MinValue { get; set; }

        [ParameterBind(1627394124, "Value")]
        [Exportable]
        public int Input06MaxValue { get; set; }

        [ParameterBind(1627394125, "Value")]
        [Exportable]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }

        [ParameterBind(1627394127, "Value")]
        [Exportable]
        public OpenLoopEnum Input06OpenLoopValue { get; set; }

        [ParameterBind(1627394133, "Value")]
        [Exportable]
        public InputTypeEnumNextoJet Input07Type { get; set; }

        [ParameterBind(1627394135, "Value")]
        [Exportable]
        public int Input07MinValue { get; set; }

        [ParameterBind(1627394136, "Value")]
        [Exportable]
        public int Input07MaxValue { get; set; }

        [ParameterBind(1627394137, "Value")]
        [Exportable]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }

        /// <summary>
        /// The last block starts at 1627394049 + 84 = 1627394133 for Input07Type, so this field
        /// lands at +6 = 1627394139, the highest id in the class.
        /// </summary>
        [ParameterBind(1627394139, "Value")]
        [Exportable]
        public OpenLoopEnum Input07OpenLoopValue { get; set; }

        /// <summary>
        /// The private setter leaves SetDeviceBinding as the only way to assign this, and it is
        /// null before that call.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This keeps the given meta object and replaces any earlier one; there is no null check,
        /// so passing null clears it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
