using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding For XP340 RTD Input Mappings
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(0x80000900U)]
    [Point(0x80000902U)]
    [DeviceExportable("XP340_IoConnectorMappingsRtdInputs", true)]
    public class XP340IoMappingsRtdInputsBinding : CommonIoMappingsRtdInputsBinding
    {
    }
}
