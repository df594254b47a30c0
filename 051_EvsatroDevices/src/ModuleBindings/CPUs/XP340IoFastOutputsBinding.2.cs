using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding for XP340 IO fast outputs
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP340_IoConnectorFastOutputs", true)]
    public class XP340IoFastOutputsBinding : CommonIoFastOutputsBinding
    {
    }
}
