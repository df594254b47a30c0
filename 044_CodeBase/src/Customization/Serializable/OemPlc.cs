using System.Xml.Serialization;

namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// One controller the OEM customization file allows, with the runtime systems (RTS) it may run.
    /// </summary>
    public class OemPlc
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlElement("Rts")]
        public OemRts[] Rts { get; set; }
    }
}
