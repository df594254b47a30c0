using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Utility.Xml.Exceptions;

namespace Utility.Xml
{
    /// <summary>
    /// Reads elements and attributes of the wizard XML, with defaults where they are missing.
    /// </summary>
    public static class XmlReader
    {
        public static XElement GetElement(XElement parent, string name)
        {
            return parent.Element(name) ?? throw new UnexpectedValueException(name);
        }

        public static string GetAttributeString(XElement element, string name, string defaultValue)
        {
            return element.Attribute(name)?.Value ?? defaultValue;
        }

        /// <summary>
        /// The XPath names an attribute, relative to the element or absolute from its document.
        /// </summary>
        public static string GetAttributeStringByXPath(XElement element, string xPath, string defaultValue)
        {
            var attribute = (element.XPathEvaluate(xPath) as System.Collections.IEnumerable)?.OfType<XAttribute>().FirstOrDefault();
            return attribute?.Value ?? defaultValue;
        }
    }
}
