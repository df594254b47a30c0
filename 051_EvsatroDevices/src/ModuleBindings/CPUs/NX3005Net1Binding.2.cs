using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Class NX3005Net1Binding.
    /// </summary>
    /// <seealso cref="CommonNetBinding" />
    [DeviceBind(typeof(NX3005), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.ETH")]
    [DeviceExportable("NX3005_Net1", true)]
    public class NX3005Net1Binding : CommonNetBinding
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
