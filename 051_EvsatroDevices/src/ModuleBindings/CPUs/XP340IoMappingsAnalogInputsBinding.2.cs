using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding For XP340 Analog Mapping Inputs
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(0x80000800U)]
    [Point(0x80000802U)]
    [DeviceExportable("XP340_IoConnectorMappingsAnalogInputs", true)]
    public class XP340IoMappingsAnalogInputsBinding : CommonIoMappingsAnalogInputsBinding
    {
    }
}
