using _3S.ElreVia.Core.Objects;

using DeviceBinding;

using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Fast input device binding.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId","")]
    [ConnectorBind("Nexto.IO")]
    public class XP325IoFastInputsBinding : NextoXpIoFastInputsBinding
    {
    }
}
