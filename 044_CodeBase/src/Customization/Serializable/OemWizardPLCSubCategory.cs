using System.Xml.Serialization;

namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// A PLC subcategory of the wizard, with its PLCs; shows its text from the OEM file.
    /// </summary>
    public class OemWizardPLCSubCategory
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Plc")]
        public OemWizardPlc[] PLCs { get; set; }

        public override string ToString() => Oem.GetString(Name);
    }
}
