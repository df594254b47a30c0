using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Nexto 3035R SNTP common configuration binding
    /// </summary>
    [DeviceBind(typeof(ShapeControllers.Modules.NX3035R), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.NX3035R")]
    public class NX3035RSntpBinding : CommonSntpBinding
    {
    }
}
