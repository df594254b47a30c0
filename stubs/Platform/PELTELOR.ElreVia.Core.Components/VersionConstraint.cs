// Stand-in for the host platform: the version a profile demands of a plug-in.
using System;

namespace PELTELOR.ElreVia.Core.Components
{
    public abstract class VersionConstraint
    {
        public abstract bool Accepts(Version version);
    }

    /// <summary>The newest version of the plug-in, whichever it is.</summary>
    public class NewestVersionConstraint : VersionConstraint
    {
        public override bool Accepts(Version version) => true;
    }

    public class ExactVersionConstraint : VersionConstraint
    {
        public ExactVersionConstraint(Version version)
        {
            Version = version;
        }

        public Version Version { get; }

        public override bool Accepts(Version version) => Version == version;
    }
}
