using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Class NX3004Net1Binding.
    /// </summary>
    /// <seealso cref="CommonNetBinding" />
    [DeviceBind(typeof(NX3004), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.ETH")]
    [DeviceExportable("NX3004_Net1", true)]
    public class NX3004Net1Binding : CommonNetBinding
    {
        /// <summary>
        /// Gets or sets a value indicating whether [obtain ip automatic].
        /// </summary>
        /// <value><c>true</c> if [obtain ip automatic]; otherwise, <c>false</c>.</value>
        [ParameterBind(20)]
        [Exportable]
        public bool ObtainIpAutomatic { get; set; }
    }
}
