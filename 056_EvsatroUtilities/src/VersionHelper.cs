namespace Evsatro.Utilities
{
    using System;
    using System.Management;

    /// <summary>
    /// Operating system information.
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>
        /// Gets the operating system version.
        /// </summary>
        public static OperatingSystemVersion OSVersion
        {
            // The WMI query runs on first access only; later reads reuse the result, including
            // null.
            get { return LazyOSVersion.Value; }
        }

        /// <summary>
        /// Creates a OperatingSystemVersion object.
        /// </summary>
        /// <returns>A OperatingSystemVersion object.</returns>
        private static OperatingSystemVersion CreateOSVersion()
        {
            using (var searcher = new ManagementObjectSearcher("SELECT Version, Caption, CSDVersion FROM Win32_OperatingSystem"))
            {
                foreach (ManagementObject os in searcher.Get())
                {
                    // A missing version becomes "0.0.0"; an unparsable string makes Version's
                    // constructor throw.
                    var version = os["Version"]?.ToString() ?? "0.0.0";
                    // The caption is trimmed because it can carry trailing spaces.
                    var cap = os["Caption"]?.ToString().Trim() ?? "Unknown";
                    var csd = os["CSDVersion"]?.ToString() ?? string.Empty;

                    return new OperatingSystemVersion
                    {
                        Version = new Version(version),
                        Name = cap,
                        ServicePack = csd
                    };
                }
            }

            // Reached only when the query returns no operating system entry.
            return null;
        }

        /// <summary>
        /// The storage for the singleton OSVersion object.
        /// </summary>
        private static readonly Lazy<OperatingSystemVersion> LazyOSVersion = new Lazy<OperatingSystemVersion>(CreateOSVersion);
    }
}
