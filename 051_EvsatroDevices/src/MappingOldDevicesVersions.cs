/*
 * Maps a device identifier and a device version to a second version string, using three fixed
 * tables. GetOldSoftwareVersion picks a table by matching the identifier against that table's list
 * of identifiers, then scans the table's keys for the version. An unknown identifier or version
 * yields string.Empty. The class implements IMappingDeviceVersions, the interface that AP collects
 * as MappingDeviceVersions.
 */
namespace Evsatro.Devices
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Stateless: the method reads only the static tables, so a single instance can serve any
    /// number of calls.
    /// </summary>
    [_3S.ElreVia.Core.Components.TypeGuid("{41D242AE-2D89-487B-9185-AD696F218607}")]
    internal class MappingOldDevicesVersions : Evsatro.DiagramEditor.IMappingDeviceVersions
    {
        public string GetOldSoftwareVersion(string deviceId, string deviceVersion)
        {
            if (deviceId.Equals("160E A003", StringComparison.InvariantCultureIgnoreCase) ||
                deviceId.Equals("160E A004", StringComparison.InvariantCultureIgnoreCase) ||
                deviceId.Equals("160E A005", StringComparison.InvariantCultureIgnoreCase) ||
                deviceId.Equals("1026 A010", StringComparison.InvariantCultureIgnoreCase) ||
                deviceId.Equals("1026 A020", StringComparison.InvariantCultureIgnoreCase) ||
                deviceId.Equals("1026 A030", StringComparison.InvariantCultureIgnoreCase))
            {
                // FW version is outdated
                foreach (string version in NX30XX.Keys)
                {
                    // The keys contain only digits and dots, so a case-insensitive match here is
                    // also an exact match, and the indexer below finds deviceVersion. The scan
                    // returns on the first hit.
                    if (version.Equals(deviceVersion, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return NX30XX[deviceVersion];
                    }
                }
            }
            else if (deviceId.Equals("160E A100", StringComparison.InvariantCultureIgnoreCase) ||
                        deviceId.Equals("160E A101", StringComparison.InvariantCultureIgnoreCase))
            {
                // FW version is outdated
                foreach (string version in NX5X0X.Keys)
                {
                    if (version.Equals(deviceVersion, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The same scan and lookup as the NX30XX branch, applied to NX5X0X for the
                        // two identifiers above.
                        return NX5X0X[deviceVersion];
                    }
                }
            }
            else if (deviceId.Equals("160E A300", StringComparison.InvariantCultureIgnoreCase) ||
                        deviceId.Equals("160E A315", StringComparison.InvariantCultureIgnoreCase) ||
                        deviceId.Equals("160E A325", StringComparison.InvariantCultureIgnoreCase) ||
                        deviceId.Equals("160E A340", StringComparison.InvariantCultureIgnoreCase))
            {
                // FW version is outdated
                foreach (string version in XP3XX.Keys)
                {
                    if (version.Equals(deviceVersion, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return XP3XX[deviceVersion];
                    }
                }
            }
            return string.Empty;
        }

        #region Dictionaries
        public static readonly Dictionary<string, string> NX30XX = new Dictionary<string, string>
        {
            { "1.2.2.10", "3.32.300.00" },
            { "1.2.2.8", "3.31.300.00" },
            { "1.2.2.5", "3.30.300.00" },
            { "1.2.2.0", "3.23.300.00" },
            { "1.2.1.254", "3.22.300.00" },
            { "1.2.1.252", "3.21.300.00" },
            { "1.2.1.247", "3.20.300.00" },
            { "1.2.1.238", "3.18.300.00" },
            { "1.2.1.233", "3.17.300.00" },
            { "1.2.1.232", "3.16.300.00" },
            { "1.2.1.225", "3.15.300.00" },
            { "1.2.1.213", "3.13.300.00" },
            { "1.2.1.206", "3.11.300.00" },
            { "1.2.1.197", "3.10.300.00" },
            { "1.2.1.179", "3.05.300.00" },
            { "1.2.1.169", "3.04.300.00" },
            { "1.2.1.160", "3.03.300.00" },
            { "1.2.1.152", "3.02.300.00" },
            { "1.2.1.145", "3.01.300.00" },
            { "1.2.1.136", "3.00.300.00" },
            { "1.2.1.130", "2.09.300.00" },
            { "1.2.1.129", "2.08.300.00" },
            { "1.2.1.124", "2.07.300.00" },
            { "1.2.1.118", "2.06.300.00" },
            { "1.2.1.111", "2.05.300.00" },
            { "1.2.1.107", "2.04.300.00" },
            { "1.2.1.106", "2.03.300.00" },
            { "1.2.1.98", "2.02.300.00" },
            { "1.2.1.92", "2.01.300.00" },
            { "1.2.1.61", "2.00.300.00" },
            { "1.2.1.37", "1.41.201.00" },
            { "1.2.1.30", "1.40.205.00" },
            { "1.2.1.19", "1.35.300.00" },
            { "1.2.2.20", "3.33.300.00" }
        };

        public static readonly Dictionary<string, string> NX5X0X = new Dictionary<string, string>
        {
            { "1.0.0.110", "3.32.300.00" },
            { "1.0.0.108", "3.31.300.00" },
            { "1.0.0.103", "3.30.300.00" },
            { "1.0.0.98", "3.23.300.00" },
            { "1.0.0.95", "3.22.300.00" },
            { "1.0.0.94", "3.21.300.00" },
            { "1.0.0.91", "3.20.300.00" },
            { "1.0.0.89", "3.18.300.00" },
            { "1.0.0.86", "3.17.300.00" },
            { "1.0.0.82", "3.15.300.00" },
            { "1.0.0.76", "3.13.300.00" },
            { "1.0.0.73", "3.11.300.00" },
            { "1.0.0.62", "3.10.300.00" },
            { "1.0.0.47", "3.05.300.00" },
            { "1.0.0.37", "3.04.300.00" },
            { "1.0.0.29", "3.03.300.00" },
            { "1.0.0.20", "3.02.300.00" },
            { "1.0.0.119", "3.33.300.00" }
        };

        public static readonly Dictionary<string, string> XP3XX = new Dictionary<string, string>
        {
            { "1.0.0.94", "3.32.300.00" },
            { "1.0.0.92", "3.31.300.00" },
            { "1.0.0.87", "3.30.300.00" },
            { "1.0.0.82", "3.23.300.00" },
            { "1.0.0.78", "3.22.300.00" },
            { "1.0.0.77", "3.21.300.00" },
            { "1.0.0.75", "3.20.300.00" },
            { "1.0.0.64", "3.18.300.00" },
            { "1.0.0.53", "3.17.300.00" },
            { "1.0.0.48", "3.15.300.00" },
            { "1.0.0.43", "3.13.300.00" },
            { "1.0.0.35", "3.11.300.00" },
            { "1.0.0.24", "3.10.300.00" },
            { "1.0.0.105", "3.33.300.00" }
        };
        #endregion
    }
}
