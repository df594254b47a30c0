using System.Xml.Serialization;

namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// One runtime system (RTS) of a controller: the device id and version that carry it, and its name.
    /// </summary>
    public class OemRts
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Version { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
