// Stand-in for the host platform: remaps plug-in versions as the plug-in cache reads them.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Components
{
    public static class VersionRemappers
    {
        private static readonly List<Func<Version, Version>> Remappers = new List<Func<Version, Version>>();

        /// <summary>Adds a remapper; it returns the version to use instead, or null to leave it.</summary>
        public static void AddVersionRempapper(Func<Version, Version> remapper)
        {
            Remappers.Add(remapper);
        }

        internal static Version Remap(Version version)
        {
            foreach (Func<Version, Version> remapper in Remappers)
            {
                Version remapped = remapper(version);
                if (remapped != null)
                {
                    return remapped;
                }
            }
            return version;
        }
    }
}
