/*
 * Carries two project-level boolean switches, each tied to its own parameter identifier and marked
 * Exportable. It also holds the meta object recorded by SetDeviceBinding, which stays null until
 * that call.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    public class CommonGeneralParametersProjectBinding : IDeviceBinding
    {
        [ParameterBind(0x85000008)]
        [Exportable]
        public bool RetainAndPersistentInQEnable { get; set; }

        [ParameterBind(0x8500000F)]
        [Exportable]
        public bool RetainAndPersistentInFunctionBlocks { get; set; }

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
