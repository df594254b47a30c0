// Stand-in for the host platform: a profile, the set of plug-in versions the program runs with.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace _3S.ElreVia.Core.Components
{
    public class Profile : _3S.ElreVia.Core.ComponentModel.IProfileInformation
    {
        private readonly Dictionary<Guid, VersionConstraint> _constraints = new Dictionary<Guid, VersionConstraint>();

        private Profile(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// A profile file lists "{plug-in guid} version" lines ("*" for any version). A file
        /// without such lines takes every plug-in at its newest version.
        /// </summary>
        public static Profile Load(string name, string file)
        {
            var profile = new Profile(name);
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2 && !parts[0].StartsWith("#", StringComparison.Ordinal))
                {
                    profile._constraints[new Guid(parts[0])] = parts[1] == "*"
                        ? VersionConstraint.Any
                        : new VersionConstraint(Version.Parse(parts[1]));
                }
            }
            return profile;
        }

        public VersionConstraint GetVersionConstraint(Guid plugInGuid)
        {
            if (_constraints.Count == 0)
            {
                return VersionConstraint.Any;
            }
            VersionConstraint constraint;
            return _constraints.TryGetValue(plugInGuid, out constraint) ? constraint : null;
        }

        public string ProfileName => Name;
    }
}
