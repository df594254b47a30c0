/*
 * Binds XP340 devices on connector Nexto.XP340 to the inherited CommonSntpBinding parameters.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.XP340")]
    public class XP340SntpBinding : CommonSntpBinding { }

}
