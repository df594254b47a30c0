using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Inherits the IP address, subnet mask and gateway from CommonNetBinding and adds only the
    /// parameter 0x14.
    /// </summary>
    [DeviceBind(typeof(XP300), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.ETH")]
    [DeviceExportable("XP300_Net1", true)]
    public class XP300Net1Binding : CommonNetBinding
    {
        /// <summary>
        /// Gets or sets the use DHCP server.
        /// </summary>
        /// <value>True if use the DHCP server, false if not.</value>
        [ParameterBind(0x14)]
        [Exportable]
        public bool ObtainIpAutomatic { get; set; }
    }
}
