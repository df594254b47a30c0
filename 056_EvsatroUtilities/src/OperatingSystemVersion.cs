using System;
using System.Globalization;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Object holds information about operating system with support for
    /// service packs
    /// </summary>
    public class OperatingSystemVersion
    {
        /// <summary>
        /// Gets or sets the version of operating system
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Gets or sets the name of operating system
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the installed service pack name or null if there is
        /// no service pack
        /// </summary>
        public string ServicePack { get; set; }

        #region Object overrides

        /// <summary>
        /// Returns the string that represents the operating system version.
        /// </summary>
        /// <returns>The string that represents the operating system version.
        /// <para>The string is composed of operating system name, service pack and version.</para></returns>
        public override string ToString()
        {
            // When ServicePack is null or empty the service pack part is left out, giving "Name
            // (Version)" instead of "Name ServicePack (Version)". The invariant culture keeps the
            // version format the same on every machine.
            return !String.IsNullOrEmpty(this.ServicePack) ?
                string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2})", Name, ServicePack, Version) :
                string.Format(CultureInfo.InvariantCulture, "{0} ({1})", Name, Version);
        }

        #endregion
    }
}
