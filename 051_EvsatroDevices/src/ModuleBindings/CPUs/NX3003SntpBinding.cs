/*
 * Binds NX3003 devices on connector Nexto.NX3003 to the inherited CommonSntpBinding parameters.
 */
using DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.Modules.NX3003), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.NX3003")]
    public class NX3003SntpBinding : CommonSntpBinding
    {
    }
}
