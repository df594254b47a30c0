/*
 * Exposes the NX2001 module's configuration parameters for the Nexto.CYTATRO connector as
 * properties tagged with ParameterBindAttribute. Four parameters, 1627394048 to 1627394051, are
 * each split into eight bool flags. They hold the FailSafeConfig and FailSafe flags for two output
 * groups of eight. Sixteen more parameters, 1627394152 to 1627394167, each bind a whole
 * BehaviorWhenCPUInStop value, one per output. SetDeviceBinding stores the owning meta object, and
 * nothing else in the class has logic.
 */
using DeviceBinding;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// Uses the same device type and connector string as NX2001MappingBinding.
    /// </summary>
    [DeviceBindAttribute(typeof(ShapeControllers.Modules.NX2001), "DeviceIdentificationId", "")]
    [ConnectorBindAttribute("Nexto.CYTATRO")]
    public class NX2001ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Group 0 configuration flags. Bit0 to Bit7 of parameter 1627394048 go, in order, to the
        /// properties ending 00 to 07.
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
        /// Group 1 uses its own parameter, 1627394049, and restarts at Bit0. So
        /// FailSafeConfigGroup1Output10 is Bit0, not Bit8 as the NX1001 input-filter numbering
        /// would give.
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
        /// Parameter 1627394050 holds the group 0 FailSafe flags in the same bit order as the group
        /// 0 configuration flags in 1627394048.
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
        /// Group 1 FailSafe flags on parameter 1627394051, with Bit0 for Output10 through Bit7 for
        /// Output17.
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
        /// Each output gets its own whole-value parameter rather than a bit. Ids climb by one from
        /// 1627394152 for Output00 to 1627394167 for Output17, so State10 is 1627394160, directly
        /// after State07.
        /// </summary>
        [ParameterBindAttribute(1627394152, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState00 { get; set; }


        [ParameterBindAttribute(1627394153, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState01 { get; set; }


        [ParameterBindAttribute(1627394154, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState02 { get; set; }


        [ParameterBindAttribute(1627394155, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState03 { get; set; }


        [ParameterBindAttribute(1627394156, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState04 { get; set; }


        [ParameterBindAttribute(1627394157, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState05 { get; set; }


        [ParameterBindAttribute(1627394158, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState06 { get; set; }


        [ParameterBindAttribute(1627394159, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState07 { get; set; }


        /// <summary>
        /// Group 1 starts at 1627394160. The id is 1627394152 plus eight plus the output's position
        /// in its group; for example, State13 is 1627394152 + 8 + 3 = 1627394163.
        /// </summary>
        [ParameterBindAttribute(1627394160, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState10 { get; set; }


        [ParameterBindAttribute(1627394161, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState11 { get; set; }


        [ParameterBindAttribute(1627394162, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState12 { get; set; }


        [ParameterBindAttribute(1627394163, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState13 { get; set; }


        [ParameterBindAttribute(1627394164, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState14 { get; set; }


        [ParameterBindAttribute(1627394165, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState15 { get; set; }


        [ParameterBindAttribute(1627394166, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState16 { get; set; }


        /// <summary>
        /// Last of the sixteen per-output ids, 1627394167.
        /// </summary>
        [ParameterBindAttribute(1627394167, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState17 { get; set; }


        /// <summary>
        /// Null until SetDeviceBinding is called. The private setter leaves that method as its only
        /// writer.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Keeps the given meta object and overwrites any earlier one, without a null check.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
