using System.Xml.Serialization;

namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// A PLC category of the wizard, with its subcategories; shows its text from the OEM file.
    /// </summary>
    public class OemWizardPLCCategory
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("SubCategory")]
        public OemWizardPLCSubCategory[] PLCSubCategories { get; set; }

        public override string ToString() => Oem.GetString(Name);
    }
}
