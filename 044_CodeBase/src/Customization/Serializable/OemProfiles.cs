using System.Xml.Serialization;

namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// The project profiles of the OEM customization file.
    /// </summary>
    public class OemProfiles
    {
        public string FreeProfile { get; set; }

        public string RedundantProfile { get; set; }

        public string HalfClusterRedundancyProfile { get; set; }

        [XmlElement("Profile")]
        public OemProfile[] Profiles { get; set; }
    }
}
