/*
 * Registers the XP340 fast-inputs binding on the IO connector. All parameters and valid-value
 * rules come unchanged from NextoXpIoFastInputsBinding.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP340), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    public class XP340IoFastInputsBinding : NextoXpIoFastInputsBinding
    {
    }
}
