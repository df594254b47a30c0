using _3S.ElreVia.Core.Objects;

using CodeBase.Verifiers;
using DeviceBinding;

using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Mappings Digital output device binding.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId","")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(2147485568)]
    [Point(2147485570)]
    public class XP325IoMappingsDigitalOutputsBinding : CommonIoMappingsDigitalOutputsBinding
    {
    }
}
