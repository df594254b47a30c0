/*
 * Sorts a Nexto Ethernet module into a version index that decides how its Ethernet settings are
 * validated. The result is -1 when the connector is not Ethernet, the module is not a Nexto
 * Ethernet module, or its version string does not parse. Otherwise it is 1 when the parsed version
 * reaches its family's minimum, and 0 when it does not. Overloads taking a device object or a
 * connector all end in the identification-based overload, and each IsVersion0 variant only
 * compares that result with 0. Only CPU modules and the NX5000 have a minimum, so any other module
 * that passes the checks is index 0.
 */
namespace Evsatro.Devices.Configurations.Helpers
{
    using System;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.DeviceObject;

    public static class EthernetSelector
    {
        /// <summary>
        /// Callers test for 0 or 1, so this value never counts as version 0.
        /// </summary>
        public const int InvalidIndex = -1;

        public static readonly Version MinimalCpuVersion1 = new Version("1.3.51.4");
        /// <summary>
        /// Used only when the module is not a CPU module, because the CPU test runs first in
        /// GetMinimalVersion1.
        /// </summary>
        public static readonly Version MinimalNX5000Version1 = new Version("1.0.1.11");

        /// <summary>
        /// True only when the connector is Ethernet and the module resolves to 0; both -1 and 1
        /// give false.
        /// </summary>
        public static bool IsVersion0(IDeviceObject deviceObject, IConnector connector)
        {
            return GetDeviceVersionIndex(deviceObject, connector) == 0;
        }

        public static bool IsVersion0(IDeviceIdentification deviceIdentification, IConnector connector)
        {
            return GetDeviceVersionIndex(deviceIdentification, connector) == 0;
        }

        public static bool IsVersion0(IDeviceObject deviceObject)
        {
            return GetDeviceVersionIndex(deviceObject?.DeviceIdentification) == 0;
        }

        public static bool IsVersion0(IDeviceIdentification deviceIdentification)
        {
            return GetDeviceVersionIndex(deviceIdentification) == 0;
        }

        public static int GetDeviceVersionIndex(IDeviceObject deviceObject, IConnector connector)
        {
            return GetDeviceVersionIndex(deviceObject.DeviceIdentification, connector);
        }

        /// <summary>
        /// The connector check comes first, so a serial connector gives -1 even when the module
        /// alone would be 0 or 1.
        /// </summary>
        public static int GetDeviceVersionIndex(IDeviceIdentification deviceIdentification, IConnector connector)
        {
            if (!connector.IsEthernetConnector())
            {
                return InvalidIndex;
            }

            return GetDeviceVersionIndex(deviceIdentification);
        }

        /// <summary>
        /// Helper method to get the device version index.
        /// If the version of the device module is unknown, -1 will be returned.
        /// </summary>
        public static int GetDeviceVersionIndex(IDeviceObject deviceObject)
        {
            return GetDeviceVersionIndex(deviceObject.DeviceIdentification);
        }

        /// <summary>
        /// Helper method to get the device version index.
        /// If the version of the device module is unknown, -1 will be returned.
        /// </summary>
        public static int GetDeviceVersionIndex(IDeviceIdentification deviceIdentification)
        {
            if (!deviceIdentification.IsNextoEthModule())
            {
                return InvalidIndex;
            }

            // Version.TryParse needs two to four numeric parts: "1.3" parses, while "v1.3" or an
            // empty string gives -1.
            if (!Version.TryParse(deviceIdentification.Version, out Version version))
            {
                return InvalidIndex;
            }

            Version minimumVersion1 = GetMinimalVersion1(deviceIdentification);
            return GetDeviceVersionIndex(version, minimumVersion1);
        }

        /// <summary>
        /// Returns 1 only when a minimum exists and the version is at or above it. A null minimum
        /// always gives 0, never -1.
        /// </summary>
        private static int GetDeviceVersionIndex(Version version, Version minimumVersion1)
        {
            bool IsMinimalVersion(Version minimumVersion)
            {
                return (minimumVersion != null) && (version >= minimumVersion1);
            }

            if (IsMinimalVersion(minimumVersion1))
            {
                return 1;
            }

            return 0;
        }

        private static Version GetMinimalVersion1(IDeviceIdentification deviceIdentification)
        {
            if (deviceIdentification.IsNextoCpuModule())
            {
                return MinimalCpuVersion1;
            }

            if (NextoModule.NX5000.IsDevice(deviceIdentification))
            {
                return MinimalNX5000Version1;
            }

            return null;
        }
    }
}
