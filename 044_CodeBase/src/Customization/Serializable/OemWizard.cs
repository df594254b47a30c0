using System.Xml.Serialization;

namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// The new-project wizard's section of the OEM customization file: the PLC categories it
    /// offers and the PLC it selects first.
    /// </summary>
    public class OemWizard
    {
        /// <summary>Gets or sets the PLC categories; null when the file has none, and the wizard then lists every PLC.</summary>
        [XmlArrayItem("Category")]
        public OemWizardPLCCategory[] PLCCategories { get; set; }

        public OemWizardPlc DefaultPlc { get; set; }
    }
}
