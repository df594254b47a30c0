/*
 * Binds the settings of four analog outputs to ParameterBind IDs in blocks of six starting at
 * 1627394048, one block per output. Counting the type as 0, each block holds type at 0, min at 2,
 * max at 3, the stop-mode flag at 4 and the user-defined value at 5; offset 1 is not bound.
 * SetDeviceBinding records the meta object.
 */
using DeviceBinding;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6100), nameof(IModuleMetaData.DeviceIdentificationId))]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NX6100ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Output n's type is 1627394048 + 6n. The same base ID means the module filter in
        /// NX6000ParametersBinding.
        /// </summary>
        [ParameterBind(1627394048L)]
        public OutputTypeEnum Output00Type { get; set; }

        [ParameterBind(1627394050L)]
        public int Output00MinValue { get; set; }

        [ParameterBind(1627394051L)]
        public int Output00MaxValue { get; set; }

        [ParameterBind(1627394052L)]
        public TrueFalseEnum Output00OutputBehaviorStopMode { get; set; }

        [ParameterBind(1627394053L)]
        public int Output00UserDefinedOutputValue { get; set; }
        /// <summary>
        /// Output 1's block starts at 1627394048 + 6 = 1627394054, with 1627394055 left unbound.
        /// </summary>
        [ParameterBind(1627394054L)]
        public OutputTypeEnum Output01Type { get; set; }

        [ParameterBind(1627394056L)]
        public int Output01MinValue { get; set; }

        [ParameterBind(1627394057L)]
        public int Output01MaxValue { get; set; }

        [ParameterBind(1627394058L)]
        public TrueFalseEnum Output01OutputBehaviorStopMode { get; set; }

        [ParameterBind(1627394059L)]
        public int Output01UserDefinedOutputValue { get; set; }
        [ParameterBind(1627394060L)]
        public OutputTypeEnum Output02Type { get; set; }

        [ParameterBind(1627394062L)]
        public int Output02MinValue { get; set; }

        [ParameterBind(1627394063L)]
        public int Output02MaxValue { get; set; }

        [ParameterBind(1627394064L)]
        public TrueFalseEnum Output02OutputBehaviorStopMode { get; set; }

        [ParameterBind(1627394065L)]
        public int Output02UserDefinedOutputValue { get; set; }
        /// <summary>
        /// This is the last block, at 1627394048 + 18; its user-defined value at 1627394071 is the
        /// highest ID here.
        /// </summary>
        [ParameterBind(1627394066L)]
        public OutputTypeEnum Output03Type { get; set; }

        [ParameterBind(1627394068L)]
        public int Output03MinValue { get; set; }

        [ParameterBind(1627394069L)]
        public int Output03MaxValue { get; set; }

        [ParameterBind(1627394070L)]
        public TrueFalseEnum Output03OutputBehaviorStopMode { get; set; }

        [ParameterBind(1627394071L)]
        public int Output03UserDefinedOutputValue { get; set; }

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Replaces MetaObject with the argument; there is no null check.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
