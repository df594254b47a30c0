/*
 * Exposes the NX2020 module's configuration parameters for the Nexto.CYTATRO connector as bool
 * properties tagged with ParameterBindAttribute. Four parameters, 1627394048 to 1627394051, are
 * each split into eight bit flags. They hold the FailSafeConfig and FailSafe flags for output
 * group 0 and group 1. The ids and bit paths match the first thirty-two properties of
 * NX2001ParametersBinding, but no per-output BehaviorWhenCPUInStop parameters are bound here.
 * SetDeviceBinding stores the owning meta object.
 */
using DeviceBinding;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// Same connector string as NX2020MappingBinding. The device type is written
    /// namespace-qualified.
    /// </summary>
    [DeviceBindAttribute(typeof(ShapeControllers.Modules.NX2020), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    public class NX2020ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Bit0 to Bit7 of parameter 1627394048 go to the properties ending 00 to 07.
        /// </summary>
        [ParameterBindAttribute(1627394048, "Value/Bit0")]
        public bool FailSafeConfigGroup0Output00 { get; set; }

        [ParameterBindAttribute(1627394048, "Value/Bit1")]
        public bool FailSafeConfigGroup0Output01 { get; set; }

        [ParameterBindAttribute(1627394048, "Value/Bit2")]
        public bool FailSafeConfigGroup0Output02 { get; set; }

        [ParameterBindAttribute(1627394048, "Value/Bit3")]
        public bool FailSafeConfigGroup0Output03 { get; set; }

        [ParameterBindAttribute(1627394048, "Value/Bit4")]
        public bool FailSafeConfigGroup0Output04 { get; set; }

        [ParameterBindAttribute(1627394048, "Value/Bit5")]
        public bool FailSafeConfigGroup0Output05 { get; set; }

        [ParameterBindAttribute(1627394048, "Value/Bit6")]
        public bool FailSafeConfigGroup0Output06 { get; set; }

        [ParameterBindAttribute(1627394048, "Value/Bit7")]
        public bool FailSafeConfigGroup0Output07 { get; set; }


        /// <summary>
        /// Group 1 restarts at Bit0 on its own parameter: Output10 is Bit0 and Output17 is Bit7 of
        /// 1627394049.
        /// </summary>
        [ParameterBindAttribute(1627394049, "Value/Bit0")]
        public bool FailSafeConfigGroup1Output10 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit1")]
        public bool FailSafeConfigGroup1Output11 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit2")]
        public bool FailSafeConfigGroup1Output12 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit3")]
        public bool FailSafeConfigGroup1Output13 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit4")]
        public bool FailSafeConfigGroup1Output14 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit5")]
        public bool FailSafeConfigGroup1Output15 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit6")]
        public bool FailSafeConfigGroup1Output16 { get; set; }

        [ParameterBindAttribute(1627394049, "Value/Bit7")]
        public bool FailSafeConfigGroup1Output17 { get; set; }


        /// <summary>
        /// Parameter 1627394050 uses the bit order of 1627394048 for the group 0 FailSafe flags.
        /// </summary>
        [ParameterBindAttribute(1627394050, "Value/Bit0")]
        public bool FailSafeGroup0Output00 { get; set; }

        [ParameterBindAttribute(1627394050, "Value/Bit1")]
        public bool FailSafeGroup0Output01 { get; set; }

        [ParameterBindAttribute(1627394050, "Value/Bit2")]
        public bool FailSafeGroup0Output02 { get; set; }

        [ParameterBindAttribute(1627394050, "Value/Bit3")]
        public bool FailSafeGroup0Output03 { get; set; }

        [ParameterBindAttribute(1627394050, "Value/Bit4")]
        public bool FailSafeGroup0Output04 { get; set; }

        [ParameterBindAttribute(1627394050, "Value/Bit5")]
        public bool FailSafeGroup0Output05 { get; set; }

        [ParameterBindAttribute(1627394050, "Value/Bit6")]
        public bool FailSafeGroup0Output06 { get; set; }

        [ParameterBindAttribute(1627394050, "Value/Bit7")]
        public bool FailSafeGroup0Output07 { get; set; }


        /// <summary>
        /// Group 1 FailSafe flags, Bit0 to Bit7 of 1627394051.
        /// </summary>
        [ParameterBindAttribute(1627394051, "Value/Bit0")]
        public bool FailSafeGroup1Output10 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit1")]
        public bool FailSafeGroup1Output11 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit2")]
        public bool FailSafeGroup1Output12 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit3")]
        public bool FailSafeGroup1Output13 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit4")]
        public bool FailSafeGroup1Output14 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit5")]
        public bool FailSafeGroup1Output15 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit6")]
        public bool FailSafeGroup1Output16 { get; set; }

        [ParameterBindAttribute(1627394051, "Value/Bit7")]
        public bool FailSafeGroup1Output17 { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding runs. Only that method can change it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the argument directly. Null is stored like any other value, and a later call
        /// replaces it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
