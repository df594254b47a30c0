/*
 * Registers a digital inputs/outputs binding for the NX5101 on the IO connector. It declares
 * nothing itself, so every bound parameter comes from CommonIoDigitalInputsOutputsBinding.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.Modules.NX5101), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    public class NX5101IoDigitalInputsOutputsBinding : CommonIoDigitalInputsOutputsBinding
    {
    }
}
