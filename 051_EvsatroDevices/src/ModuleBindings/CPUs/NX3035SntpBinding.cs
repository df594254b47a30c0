/*
 * Applies CommonSntpBinding unchanged to NX3035 modules on the "Nexto.NX3035" connector.
 */
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.Modules.NX3035), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.NX3035")]
    public class NX3035SntpBinding : CommonSntpBinding
    {
    }
}
