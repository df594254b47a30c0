/*
 * Binds XP315 devices on connector Nexto.XP315 to the inherited CommonSntpBinding parameters.
 */
using DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.CompactPlcs.XP315), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.XP315")]
    public class XP315SntpBinding : CommonSntpBinding
    {
    }
}
