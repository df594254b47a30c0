namespace Evsatro.Devices.ProjectUpdate
{
    using System;
    using System.Globalization;
    using System.Linq;

    using Evsatro.DiagramEditor;

    public static class MasterToolVersions
    {
        static readonly Version ReferenceDeviceVersion = new Version("1.3.34.1");

        public static Version GetMasterToolVersion(string deviceVersion, string deviceId)
        {
            // new Version throws on a malformed string, so deviceVersion must be a valid version
            // string.
            if (new Version(deviceVersion) < ReferenceDeviceVersion)
            {
                var availableSoftwareVersion =
                    Evsatro.Devices.AP.Deps.MappingDeviceVersions.Select(
                        v => v.GetOldSoftwareVersion(deviceId, deviceVersion)).FirstOrDefault(
                        constraint => !string.IsNullOrEmpty(constraint));

                if (!string.IsNullOrEmpty(availableSoftwareVersion))
                {
                    return new Version(availableSoftwareVersion);
                }

                return null;
            }
            else
            {
                return new Version(GetSoftwareVersionFromDevice(deviceVersion));
            }
        }

        public static string GetSoftwareVersionFromDevice(string version)
        {
            Version v = new Version(version);

            int revision = v.Revision + 100;

            return string.Format(
                CultureInfo.InvariantCulture,
                "{0}.{1}.{2}.{3}",
                v.Minor,
                v.Build,
                revision,
                "00");
        }
    }
}
