// Stand-in for the host platform: what the plug-in cache knows of one plug-in.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace _3S.ElreVia.Core.Components
{
    public class PlugInInformation
    {
        public PlugInInformation(PlugInName name, string title, Assembly assembly)
        {
            Name = name;
            Title = title;
            Assembly = assembly;
        }

        public PlugInName Name { get; }

        public string Title { get; }

        public Assembly Assembly { get; }

        /// <summary>The licence protection entries; the parts declare none, so it stays null.</summary>
        public string[] LicenseProtectionData { get; set; }

        public IList<Guid> TypeGuids { get; } = new List<Guid>();
    }
}
