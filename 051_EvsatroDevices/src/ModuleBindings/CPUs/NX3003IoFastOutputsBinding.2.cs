using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding for NX3003 IO fast outputs
    /// </summary>
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("NX3003_IoConnectorFastOutputs", true)]
    public class NX3003IoFastOutputsBinding : CommonIoFastOutputsBinding
    {
    }
}
