using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding For Xp340 Digital Mapping Outputs
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(0x80000780U)]
    [Point(0x80000782U)]
    [DeviceExportable("XP340_IoConnectorMappingsDigitalOutputs", true)]
    public class XP340IoMappingsDigitalOutputsBinding : CommonIoMappingsDigitalOutputsBinding
    {
    }
}
