/*
 * Binds XP325 devices on connector Nexto.XP325 to the inherited CommonSntpBinding parameters.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP325), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.XP325")]
    public class XP325SntpBinding : CommonSntpBinding
    {
    }
}
