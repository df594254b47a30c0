using _3S.ElreVia.Core.Objects;

using CodeBase.Verifiers;
using DeviceBinding;

using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Mappings RTD inputs device binding.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId","")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(2147485952)]
    [Point(2147485954)]
    public class XP325IoMappingsRtdInputsBinding : CommonIoMappingsRtdInputsBinding
    {
    }
}
