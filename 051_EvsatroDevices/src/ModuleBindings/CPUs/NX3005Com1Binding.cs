using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Class NX3005Com1Binding.
    /// </summary>
    /// <seealso cref="CommonComBinding" />
    [DeviceBind(typeof(NX3005), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.COM")]
    [DeviceExportable("NX3005_Com1", true)]
    public class NX3005Com1Binding : CommonComBinding
    {
    }
}
