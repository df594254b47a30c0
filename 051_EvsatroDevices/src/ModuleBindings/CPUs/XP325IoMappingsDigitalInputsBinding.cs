using _3S.ElreVia.Core.Objects;

using CodeBase.Verifiers;
using DeviceBinding;

using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Mappings digital inputs device binding.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId","")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(2147485440)]
    [Point(2147485442)]
    public class XP325IoMappingsDigitalInputsBinding : CommonIoMappingsDigitalInputsBinding
    {
    }
}
