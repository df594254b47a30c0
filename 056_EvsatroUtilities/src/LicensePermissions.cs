using Key;
using NetExtensions;
using System.Collections.Generic;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Contains available Product Code licenses and adds functional to add or query available license for device
    /// </summary>
    public static class LicensePermissions
    {
        /// <summary>
        /// Holds All the available license modes as text
        /// </summary>
        public static readonly IList<string> AllLicenses = new[] { "Lite", "Advanced" }.ToReadOnlyCollection();

        /// <summary>
        /// Holds dictionary where dictionary key is device Id and value is hash
        /// set with a items representing available license modes for that device
        /// </summary>
        private static readonly System.StringComparer StrCmp = System.StringComparer.OrdinalIgnoreCase;
        /// <summary>
        /// Device ids are compared ignoring case, and so are license names in each set. This map is
        /// static and shared by every caller, with no locking.
        /// </summary>
        private static Dictionary<string, HashSet<string>> _licenseByDeviceId =
            new Dictionary<string, HashSet<string>>(StrCmp);

        /// <summary>
        /// Adds the license for the selected device.
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <param name="license">License mode</param>
        public static void AddDevicesAllowedByLicense(string deviceId, string license)
        {
            // The set for a device is created on first use. Adding the same license twice has no
            // effect because the set ignores duplicates.
            _licenseByDeviceId.GetValueOrCreate(deviceId,
                () => new HashSet<string>(StrCmp)).Add(license);
        }

        /// <summary>
        /// Adds the devices allowed by license.
        /// </summary>
        /// <param name="licenses">
        /// Available license modes
        /// </param>
        /// <param name="deviceIds">
        /// List of device ids
        /// </param>
        public static void AddDevicesAllowedByLicense(IEnumerable<string> licenses, params string[] deviceIds)
        {
            // Every license is paired with every device id. An empty list of licenses or of device
            // ids adds nothing.
            foreach (var license in licenses)
            {
                foreach (var deviceId in deviceIds)
                {
                    AddDevicesAllowedByLicense(deviceId, license);
                }
            }
        }

        /// <summary>
        /// Determines whether a specified device is available under
        /// existing Product Code license.
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>
        /// Returns true if device is available otherwise false
        /// </returns>
        public static bool IsDeviceCompatibleToLicense(string deviceId)
        {
            // The current product code's operation mode is looked up in the device's set, ignoring
            // case.
            var mode = SoftwareInformation.Instance.License.ProductCode.OperationMode;
            return CheckLicense(deviceId, mode);
        }

        /// <summary>
        /// Determines whether a specified device is supported under
        /// existing Product Code license.
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>
        /// Returns false if device is supported otherwise true
        /// </returns>
        public static bool IsDeviceUnsupported(string deviceId)
        {
            // The text "Unsupported" is checked like a license mode, so this returns true only
            // when that text was added for the device. That is the reverse of what the returns
            // comment says.
            var mode = "Unsupported";
            return CheckLicense(deviceId, mode);
        }

        /// <summary>
        /// Determines whether a specified device exist in dictionary map
        /// and if given mode exist in related hash set
        /// </summary>
        /// <param name="deviceId">DeviceId</param>
        /// <param name="mode">Product code license mode</param>
        /// <returns>Returns true if is otherwise false</returns>
        private static bool CheckLicense(string deviceId, string mode)
        {
            // A null id returns false before the lookup, because a null dictionary key would
            // throw.
            if (deviceId == null) return false;
            HashSet<string> hash;
            // An unknown device returns false, so a device is only allowed after a license has
            // been registered for it.
            return _licenseByDeviceId.TryGetValue(deviceId, out hash) && hash.Contains(mode);
        }
    }
}
