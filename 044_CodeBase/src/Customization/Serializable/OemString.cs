using System.Xml.Serialization;

namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// One text of the OEM customization file, for one language or, without a language, for all.
    /// </summary>
    public class OemString
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute("language")]
        public string Language { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
