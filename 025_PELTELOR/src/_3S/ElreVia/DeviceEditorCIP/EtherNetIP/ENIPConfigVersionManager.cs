using System;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>
    /// The configuration version of an EtherNet/IP device: the version of its device description.
    /// An adapter and its local modules must share it.
    /// </summary>
    public static class ENIPConfigVersionManager
    {
        /// <summary>The description version; null when the device has none or it is no version number.</summary>
        public static Version GetConfigVersion(IDeviceObject device)
        {
            Version version;
            if (device != null && device.DeviceIdentification != null && Version.TryParse(device.DeviceIdentification.Version, out version))
            {
                return version;
            }
            return null;
        }

        public static bool HasConfigVersionParam(IConnector con)
        {
            return con != null && GetConfigVersion(con.GetDeviceObject()) != null;
        }
    }
}
