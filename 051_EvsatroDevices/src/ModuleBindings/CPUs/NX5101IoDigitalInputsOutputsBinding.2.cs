using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding for NX5101 IO digital inputs and outputs.
    /// </summary>
    [DeviceBind(typeof(NX5101), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("NX5101_IoConnectorDigitalInputs", true)]
    public class NX5101IoDigitalInputsOutputsBinding : CommonIoDigitalInputsOutputsBinding
    {
    }
}
