using System.IO;
using System.Xml.Serialization;

namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// The OEM customization file as it is stored: the root element of the file.
    /// </summary>
    [XmlRoot("OEMCustomization")]
    public class OemSerializable
    {
        public OemProfiles Profiles { get; set; }

        [XmlArrayItem("String")]
        public OemString[] Strings { get; set; }

        [XmlArrayItem("Plc")]
        public OemPlc[] AllowedPlcs { get; set; }

        public OemWizard Wizard { get; set; }

        [XmlArrayItem("TaskConstraint")]
        public OemRegularExpression[] TaskConstraints { get; set; }

        public OemTask DefaultTask { get; set; }

        /// <summary>
        /// Reads an OEM customization file.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <returns>The file's content.</returns>
        public static OemSerializable Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (OemSerializable)new XmlSerializer(typeof(OemSerializable)).Deserialize(stream);
            }
        }
    }
}
