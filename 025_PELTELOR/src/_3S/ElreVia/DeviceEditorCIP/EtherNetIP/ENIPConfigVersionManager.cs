using System;
using System.Linq;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>
    /// The configuration version of an EtherNet/IP device, kept in its connector's config version
    /// parameter (CIPConstants.ETHERNETIP_CONFIG_VERSION). An adapter and its local modules must
    /// share it.
    /// </summary>
    public static class ENIPConfigVersionManager
    {
        /// <summary>The version of the first connector that has the parameter; null when none has it or it is no version.</summary>
        public static Version GetConfigVersion(IDeviceObject device)
        {
            IConnector con = device == null ? null : device.Connectors.Cast<IConnector>().FirstOrDefault(HasConfigVersionParam);
            Version version;
            if (con != null && Version.TryParse(con.HostParameterSet.GetParameter(CIPConstants.ETHERNETIP_CONFIG_VERSION).Value.Trim('\'', ' '), out version))
            {
                return version;
            }
            return null;
        }

        public static bool HasConfigVersionParam(IConnector con)
        {
            return con != null && con.HostParameterSet.Contains(CIPConstants.ETHERNETIP_CONFIG_VERSION);
        }

        /// <summary>Writes the version into the connector's config version parameter, when it has one.</summary>
        public static void SetVersion(IConnector con, Version version)
        {
            if (HasConfigVersionParam(con) && version != null)
            {
                con.HostParameterSet.GetParameter(CIPConstants.ETHERNETIP_CONFIG_VERSION).Value = "'" + version + "'";
            }
        }
    }
}
