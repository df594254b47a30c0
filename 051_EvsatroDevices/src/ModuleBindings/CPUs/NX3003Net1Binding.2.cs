using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Class NX3003Net1Binding.
    /// </summary>
    /// <seealso cref="CommonNetBinding" />
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.ETH")]
    [DeviceExportable("NX3003_Net1", true)]
    public class NX3003Net1Binding : CommonNetBinding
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
