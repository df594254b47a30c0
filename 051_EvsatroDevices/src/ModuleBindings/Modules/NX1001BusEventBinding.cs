/*
 * Exports the NX1001 bus event under its own name, inheriting every field and behaviour unchanged
 * from CommonBusEventBinding.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX1001), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX1001_BusEvent", true)]
    public class NX1001BusEventBinding : CommonBusEventBinding
    {
    }
}
