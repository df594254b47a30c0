/*
 * Holds the user-settable parameters of an NJ6000 module as typed properties, each tagged with a
 * numeric parameter id and the "Value" path, and keeps the IMetaObject it is bound to. There is
 * one module-wide noise filter, then five settings for each of eight inputs, Input00 to Input07.
 * The ids are not contiguous: each input owns a block of 12 ids, and only some offsets in that
 * block are bound. MetaObject stays null until SetDeviceBinding is called, so anything that reads
 * it must run after binding.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using _3S.ElreVia.Core.Objects;
    using DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Devices.ShapeControllers.Modules;

    [DeviceBind(typeof(NJ6000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NJ6000ParametersBinding : IDeviceBinding
    {
        #region Pubic properties
        /// <summary>
        /// The only module-wide setting, on the first id 1627394048; the first input block starts
        /// one id later.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        public FilterEnumExtended NoiseSuppressionFilter { get; set; }
        /// <summary>
        /// Input blocks start at 1627394049 + 12 × n for input n, so Input01 starts at 1627394061
        /// and Input07 at 1627394133 (49 + 84). Inside a block the type is at offset 0, minimum at
        /// +2, maximum at +3, digital filter at +4 and open-loop value at +6; offsets +1, +5 and +7
        /// to +11 are left unbound.
        /// </summary>
        [ParameterBind(1627394049, "Value")]
        public InputTypeEnumNextoJet Input00Type { get; set; }
        /// <summary>
        /// A plain int with no range set in this class; the minimum and maximum pair for input n
        /// sits at block offsets +2 and +3.
        /// </summary>
        [ParameterBind(1627394051, "Value")]
        public int Input00MinValue { get; set; }
        [ParameterBind(1627394052, "Value")]
        public int Input00MaxValue { get; set; }
        [ParameterBind(1627394053, "Value")]
        public DigitalFilterEnum Input00DigitalFilter { get; set; }
        /// <summary>
        /// The open-loop value skips offset +5, so each input's last bound id is its block start +
        /// 6, for example 1627394139 for Input07.
        /// </summary>
        [ParameterBind(1627394055, "Value")]
        public OpenLoopEnum Input00OpenLoopValue { get; set; }
        [ParameterBind(1627394061, "Value")]
        public InputTypeEnumNextoJet Input01Type { get; set; }
        [ParameterBind(1627394063, "Value")]
        public int Input01MinValue { get; set; }
        [ParameterBind(1627394064, "Value")]
        public int Input01MaxValue { get; set; }
        [ParameterBind(1627394065, "Value")]
        public DigitalFilterEnum Input01DigitalFilter { get; set; }
        [ParameterBind(1627394067, "Value")]
        public OpenLoopEnum Input01OpenLoopValue { get; set; }
        [ParameterBind(1627394073, "Value")]
        public InputTypeEnumNextoJet Input02Type { get; set; }
        [ParameterBind(1627394075, "Value")]
        public int Input02MinValue { get; set; }
        [ParameterBind(1627394076, "Value")]
        public int Input02MaxValue { get; set; }
        [ParameterBind(1627394077, "Value")]
        public DigitalFilterEnum Input02DigitalFilter { get; set; }
        [ParameterBind(1627394079, "Value")]
        public OpenLoopEnum Input02OpenLoopValue { get; set; }
        [ParameterBind(1627394085, "Value")]
        public InputTypeEnumNextoJet Input03Type { get; set; }
        [ParameterBind(1627394087, "Value")]
        public int Input03MinValue { get; set; }
        [ParameterBind(1627394088, "Value")]
        public int Input03MaxValue { get; set; }
        [ParameterBind(1627394089, "Value")]
        public DigitalFilterEnum Input03DigitalFilter { get; set; }
        [ParameterBind(1627394091, "Value")]
        public OpenLoopEnum Input03OpenLoopValue { get; set; }
        [ParameterBind(1627394097, "Value")]
        public InputTypeEnumNextoJet Input04Type { get; set; }
        [ParameterBind(1627394099, "Value")]
        public int Input04MinValue { get; set; }
        [ParameterBind(1627394100, "Value")]
        public int Input04MaxValue { get; set; }
        [ParameterBind(1627394101, "Value")]
        public DigitalFilterEnum Input04DigitalFilter { get; set; }
        [ParameterBind(1627394103, "Value")]
        public OpenLoopEnum Input04OpenLoopValue { get; set; }
        [ParameterBind(1627394109, "Value")]
        public InputTypeEnumNextoJet Input05Type { get; set; }
        [ParameterBind(1627394111, "Value")]
        public int Input05MinValue { get; set; }
        [ParameterBind(1627394112, "Value")]
        public int Input05MaxValue { get; set; }
        [ParameterBind(1627394113, "Value")]
        public DigitalFilterEnum Input05DigitalFilter { get; set; }
        [ParameterBind(1627394115, "Value")]
        public OpenLoopEnum Input05OpenLoopValue { get; set; }
        [ParameterBind(1627394121, "Value")]
        public InputTypeEnumNextoJet Input06Type { get; set; }
        [ParameterBind(1627394123, "Value")]
        public int Input06MinValue { get; set; }
        [ParameterBind(1627394124, "Value")]
        public int Input06MaxValue { get; set; }
        [ParameterBind(1627394125, "Value")]
        public DigitalFilterEnum Input06DigitalFilter { get; set; }
        [ParameterBind(1627394127, "Value")]
        public OpenLoopEnum Input06OpenLoopValue { get; set; }
        [ParameterBind(1627394133, "Value")]
        public InputTypeEnumNextoJet Input07Type { get; set; }
        [ParameterBind(1627394135, "Value")]
        public int Input07MinValue { get; set; }
        [ParameterBind(1627394136, "Value")]
        public int Input07MaxValue { get; set; }
        [ParameterBind(1627394137, "Value")]
        public DigitalFilterEnum Input07DigitalFilter { get; set; }
        [ParameterBind(1627394139, "Value")]
        public OpenLoopEnum Input07OpenLoopValue { get; set; }
        /// <summary>
        /// Null until SetDeviceBinding runs; the private setter means only code in this class can
        /// assign it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// Stores the given meta object as is; a later call replaces the earlier one, and passing
        /// null clears it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        #endregion
    }
}
