using System;

namespace Key
{
    /// <summary>
    /// Information about the running software and the licence key it runs with.
    /// </summary>
    public class SoftwareInformation
    {
        private LicenseKey license;

        /// <summary>
        /// Gets the software information of the process.
        /// </summary>
        public static SoftwareInformation Instance { get; } = new SoftwareInformation();

        /// <summary>
        /// Gets the version the software was set up with.
        /// </summary>
        public static SoftwareVersion CurrentVersion { get; private set; }

        public static string CompanyName { get; set; }

        public static string ProductName { get; set; }

        /// <summary>
        /// Sets the version of the running software.
        /// </summary>
        public static void Setup(Version version)
        {
            CurrentVersion = new SoftwareVersion(version);
        }

        /// <summary>
        /// Gets or sets the licence key. Until a key is set, the software runs with an empty key,
        /// which grants no operation mode.
        /// </summary>
        public LicenseKey License
        {
            get { return license ?? (license = new LicenseKey()); }
            set { license = value; }
        }
    }
}
