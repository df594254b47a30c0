// Stand-in for the host platform: which version of a plug-in a profile takes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core.Components
{
    public class VersionConstraint
    {
        public static readonly VersionConstraint Any = new VersionConstraint(null);

        public VersionConstraint(Version version)
        {
            Version = version;
        }

        /// <summary>The exact version, or null for the newest one.</summary>
        public Version Version { get; }

        public Version FindVersionFast(IEnumerable<Version> versions)
        {
            return Version == null
                ? versions.OrderByDescending(v => v).FirstOrDefault()
                : versions.FirstOrDefault(v => v == Version);
        }
    }
}
