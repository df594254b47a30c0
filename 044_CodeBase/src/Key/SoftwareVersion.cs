using System;
using System.Globalization;

namespace Key
{
    /// <summary>
    /// The version of the running software.
    /// </summary>
    public class SoftwareVersion
    {
        public SoftwareVersion(Version version)
        {
            Version = version;
        }

        public Version Version { get; }

        /// <summary>
        /// Gets or sets the development stage; a version whose stage is not set is a release.
        /// </summary>
        public DevelopmentStage Stage { get; set; } = DevelopmentStage.Release;

        /// <summary>
        /// Gets the version written as it is set up, e.g. "3.75.300.00".
        /// </summary>
        public string ToLongVersionString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}.{2}.{3:00}", Version.Major, Version.Minor, Version.Build, Version.Revision);
        }

        /// <summary>
        /// Gets the version as it is shown with its stage, the long version string.
        /// </summary>
        public string StaggedLongVersion => ToLongVersionString();

        /// <summary>
        /// Gets the version as a licence names it.
        /// </summary>
        public string Text => ToLongVersionString();
    }
}
