/*
 * Registers an NX3003 fast-outputs binding on the IO connector that takes every member unchanged
 * from CommonIoFastOutputsBinding.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(NX3003), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    public class NX3003IoFastOutputsBinding : CommonIoFastOutputsBinding
    {
    }
}
