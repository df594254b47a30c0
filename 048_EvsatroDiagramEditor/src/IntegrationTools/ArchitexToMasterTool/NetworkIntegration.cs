/*
 * Holds, as plain settable properties, the Ethernet settings of one interface of a named device,
 * with a modified flag and a guid. Nothing is checked, so any string is kept exactly as given,
 * including null or an address that does not parse.
 */
namespace IntegrationTools.ArchitexToMasterTool
{
    using System;

    /// <summary>
    /// The network settings of one Ethernet interface of a device in an integration file.
    /// </summary>
    public class NetworkIntegration
    {
        public Guid IntegrationGuid { get; set; }

        public bool Modified { get; set; }

        public string DeviceName { get; set; }

        public string InterfaceName { get; set; }

        public int ConnectorModuleType { get; set; }

        public string IPAddress { get; set; }

        public string SubnetworkMask { get; set; }

        public string GatewayAddress { get; set; }

        public bool ObtainIpAddressAutomatically { get; set; }

        public string IpMethod { get; set; }

        public string NonActivePlcAIPAddress { get; set; }

        public string NonActivePlcBIPAddress { get; set; }

        public string ActivePlcBIPAddress { get; set; }
    }
}
