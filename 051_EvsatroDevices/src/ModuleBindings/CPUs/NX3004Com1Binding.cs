using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Class NX3004Com1Binding.
    /// </summary>
    /// <seealso cref="CommonComBinding" />
    [DeviceBind(typeof(NX3004), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.COM")]
    [DeviceExportable("NX3004_Com1", true)]
    public class NX3004Com1Binding : CommonComBinding
    {
    }
}
