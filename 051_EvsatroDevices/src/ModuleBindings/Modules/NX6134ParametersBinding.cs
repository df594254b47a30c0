/*
 * Binds the type, range and stop behavior of four outputs to ParameterBind IDs, grouped by setting
 * rather than by output. Type, min and max use the same six-wide blocks as
 * NX6100ParametersBinding: 1627394048 + 6n, then +2 and +3. Stop behavior moves to a separate run
 * from 1627394170 to 1627394173.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6134), nameof(IModuleMetaData.DeviceIdentificationId))]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NX6134ParametersBinding : IDeviceBinding
    {
        [ParameterBind(1627394048L)]
        public IOTypeHart Output00Type { get; set; }

        [ParameterBind(1627394054L)]
        public IOTypeHart Output01Type { get; set; }

        [ParameterBind(1627394060L)]
        public IOTypeHart Output02Type { get; set; }

        [ParameterBind(1627394066L)]
        public IOTypeHart Output03Type { get; set; }

        /// <summary>
        /// Min for output n is 1627394050 + 6n, for example 1627394056 for output 1; max follows
        /// one ID later.
        /// </summary>
        [ParameterBind(1627394050L)]
        public int Output00MinValue { get; set; }

        [ParameterBind(1627394056L)]
        public int Output01MinValue { get; set; }

        [ParameterBind(1627394062L)]
        public int Output02MinValue { get; set; }

        [ParameterBind(1627394068L)]
        public int Output03MinValue { get; set; }

        [ParameterBind(1627394051L)]
        public int Output00MaxValue { get; set; }

        [ParameterBind(1627394057L)]
        public int Output01MaxValue { get; set; }

        [ParameterBind(1627394063L)]
        public int Output02MaxValue { get; set; }

        [ParameterBind(1627394069L)]
        public int Output03MaxValue { get; set; }

        /// <summary>
        /// Each ID here is 1627394048 + 122 + n. Offsets 4 and 5 of each six-wide block are not
        /// bound in this class.
        /// </summary>
        [ParameterBind(1627394170L)]
        public BehaviorWhenCPUInStop OutputBehaviorState00 { get; set; }

        [ParameterBind(1627394171L)]
        public BehaviorWhenCPUInStop OutputBehaviorState01 { get; set; }

        [ParameterBind(1627394172L)]
        public BehaviorWhenCPUInStop OutputBehaviorState02 { get; set; }

        [ParameterBind(1627394173L)]
        public BehaviorWhenCPUInStop OutputBehaviorState03 { get; set; }

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Stores the argument as MetaObject without checks.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
