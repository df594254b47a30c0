/*
 * Registers an XP340 fast-outputs binding on the IO connector that takes every member unchanged
 * from CommonIoFastOutputsBinding.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP340), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    public class XP340IoFastOutputsBinding : CommonIoFastOutputsBinding
    {
    }
}
