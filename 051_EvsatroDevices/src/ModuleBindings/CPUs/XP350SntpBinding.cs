/*
 * Binds XP350 devices on connector Nexto.XP350 to the inherited CommonSntpBinding parameters,
 * unchanged.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP350), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.XP350")]
    public class XP350SntpBinding : CommonSntpBinding { }

}
