/*
 * Marks an otherwise empty CommonBusEventBinding subclass as the NJ1001 bus-event binding on the
 * Nexto.CYTATRO connector, exported as NJ1001_BusEvent.
 */
using CodeBase.DeviceBinding;

using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ1001),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ1001_BusEvent", true)]
    public class NJ1001BusEventBinding : CommonBusEventBinding
    {
    }
}
