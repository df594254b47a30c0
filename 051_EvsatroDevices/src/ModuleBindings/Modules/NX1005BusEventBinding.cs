/*
 * Gives the NX1005 bus event its own export name and binding, with every member inherited from
 * CommonBusEventBinding.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX1005), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX1005_BusEvent", true)]
    public class NX1005BusEventBinding : CommonBusEventBinding
    {
    }
}
