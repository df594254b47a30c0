using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding For XP340 Analog Mapping Outputs
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(0x80000880U)]
    [Point(0x80000882U)]
    [DeviceExportable("XP340_IoConnectorMappingsAnalogOutputs", true)]
    public class XP340IoMappingsAnalogOutputsBinding : CommonIoMappingsAnalogOutputsBinding
    {
    }
}
