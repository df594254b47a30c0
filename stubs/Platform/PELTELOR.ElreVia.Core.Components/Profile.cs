// Stand-in for the host platform: a profile, the list of plug-ins (assemblies) a program runs with.
// Plain form: <Profile><PlugIn Name="Assembly.Name" [Guid=".."] [Version=".."] /></Profile>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PELTELOR.ElreVia.Core.Components
{
    public class Profile
    {
        private readonly List<string> _plugIns = new List<string>();
        private readonly Dictionary<Guid, VersionConstraint> _constraints = new Dictionary<Guid, VersionConstraint>();

        public IList<string> PlugIns => _plugIns;

        public IDictionary<Guid, VersionConstraint> VersionConstraints => _constraints;

        public static Profile FromStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            Profile profile = new Profile();
            foreach (XmlElement plugIn in doc.SelectNodes("/Profile/PlugIn"))
            {
                profile._plugIns.Add(plugIn.GetAttribute("Name"));
                if (plugIn.HasAttribute("Guid") && plugIn.HasAttribute("Version"))
                    profile.SetVersionConstraint(new Guid(plugIn.GetAttribute("Guid")), new ExactVersionConstraint(new Version(plugIn.GetAttribute("Version"))));
            }
            return profile;
        }

        /// <summary>The version the profile demands of the plug-in, or null when it names none.</summary>
        public VersionConstraint GetVersionConstraint(Guid plugInGuid)
        {
            VersionConstraint constraint;
            return _constraints.TryGetValue(plugInGuid, out constraint) ? constraint : null;
        }

        public void SetVersionConstraint(Guid plugInGuid, VersionConstraint constraint)
        {
            _constraints[plugInGuid] = constraint;
        }
    }
}
