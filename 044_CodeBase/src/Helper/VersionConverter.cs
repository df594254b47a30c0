using System;
using System.Globalization;

namespace CodeBase.Helper
{
    /// <summary>
    /// Converts product versions to the version stage shown to the user.
    /// </summary>
    public static class VersionConverter
    {
        /// <summary>
        /// Gets the version stage of a version. The build number holds the stage in hundreds:
        /// 0-99 Alpha, 100-199 Beta, 200-299 RC, 300 release, above 300 Hotfix; so 3.77.300 gives
        /// "3.77" and 3.20.105 gives "3.20 Beta 05". Every 3.30 version is shown as the release "3.30".
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>The version stage.</returns>
        public static string GetVersionStage(Version version)
        {
            if (version.Build == 300 || (version.Major == 3 && version.Minor == 30))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1:D2}", version.Major, version.Minor);
            }

            string stage;
            int stageBuildNumber;
            if (version.Build < 100)
            {
                stage = "Alpha";
                stageBuildNumber = version.Build;
            }
            else if (version.Build < 200)
            {
                stage = "Beta";
                stageBuildNumber = version.Build - 100;
            }
            else if (version.Build < 300)
            {
                stage = "RC";
                stageBuildNumber = version.Build - 200;
            }
            else
            {
                stage = "Hotfix";
                stageBuildNumber = version.Build - 300;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}.{1:D2} {2} {3:D2}", version.Major, version.Minor, stage, stageBuildNumber);
        }

        /// <summary>
        /// Gets the version stage of a version given as text.
        /// </summary>
        /// <param name="version">The version, as "3.77.300.0".</param>
        /// <returns>The version stage.</returns>
        public static string GetVersionStage(string version)
        {
            return GetVersionStage(new Version(version));
        }
    }
}
