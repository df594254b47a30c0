using System;
using System.Xml.Linq;
using Utility.Xml;

namespace TargetWizard
{
    /// <summary>
    /// Reads the wizard XML by XPath relative to its root.
    /// </summary>
    internal class TargetWizardXmlProvider : ITargetWizardXmlProvider
    {
        public XElement WizardXml { get; set; }

        public bool TryGetEnumAttribute<TEnum>(string xPath, out TEnum value) where TEnum : struct
        {
            var text = XmlReader.GetAttributeStringByXPath(WizardXml, xPath, null);
            return Enum.TryParse(text, out value);
        }

        public string GetStringAttribute(string xPath, string defaultValue)
        {
            return XmlReader.GetAttributeStringByXPath(WizardXml, xPath, defaultValue);
        }
    }
}
