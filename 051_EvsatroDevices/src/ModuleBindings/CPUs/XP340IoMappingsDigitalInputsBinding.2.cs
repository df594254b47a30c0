using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding For XP340 Digital Mapping Inputs
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(0x80000700U)]
    [Point(0x80000702U)]
    [DeviceExportable("XP340_IoConnectorMappingsDigitalInputs", true)]
    public class XP340IoMappingsDigitalInputsBinding : CommonIoMappingsDigitalInputsBinding
    {
    }
}
