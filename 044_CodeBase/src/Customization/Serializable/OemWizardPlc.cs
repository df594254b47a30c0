using System.Xml.Serialization;

namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// A PLC the wizard offers: its device type and id, and the names it is shown by.
    /// </summary>
    public class OemWizardPlc
    {
        [XmlAttribute]
        public int Type { get; set; }

        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string ShortName { get; set; }

        [XmlAttribute]
        public string DetailedName { get; set; }
    }
}
