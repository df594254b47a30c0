/*
 * Applies CommonIoMappingsDigitalOutputsBinding to XP315 on "Nexto.IO", with the point id two
 * above the list-header id.
 */
using _3S.ElreVia.DeviceObject;
using CodeBase.Verifiers;
using DeviceBinding;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.CompactPlcs.XP315), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [Point(2147485570)]
    [ParametersListHeader(2147485568)]
    public class XP315IoMappingsDigitalOutputsBinding : CommonIoMappingsDigitalOutputsBinding
    {
    }
}
