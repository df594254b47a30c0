/*
 * Binds XP351 devices on connector Nexto.XP351 to the inherited CommonSntpBinding parameters,
 * unchanged.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP351), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.XP351")]
    public class XP351SntpBinding : CommonSntpBinding { }

}
