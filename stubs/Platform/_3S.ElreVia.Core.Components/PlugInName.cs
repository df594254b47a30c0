// Stand-in for the host platform: a plug-in's identity, its GUID and version.
using System;

namespace _3S.ElreVia.Core.Components
{
    public class PlugInName
    {
        public PlugInName(Guid guid, Version version)
        {
            Guid = guid;
            Version = version;
        }

        public Guid Guid { get; }

        public Version Version { get; }

        public override bool Equals(object obj)
        {
            return obj is PlugInName other && other.Guid == Guid && Equals(other.Version, Version);
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }

        public override string ToString()
        {
            return Guid.ToString("B") + " " + Version;
        }
    }
}
