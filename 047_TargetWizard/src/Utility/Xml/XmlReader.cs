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

        /// <summary>
        /// A missing attribute gives the default; a text that is no boolean throws.
        /// </summary>
        public static bool GetAttributeBool(this XElement element, string name, bool defaultValue)
        {
            return ParseBool(GetAttributeString(element, name, null), name, defaultValue);
        }

        public static bool GetAttributeBoolByXPath(this XElement element, string xPath, bool defaultValue)
        {
            return ParseBool(GetAttributeStringByXPath(element, xPath, null), xPath, defaultValue);
        }

        /// <summary>
        /// The attribute must be there and hold an integer.
        /// </summary>
        public static int GetAttributeInt(this XElement element, string name)
        {
            var text = GetAttributeString(element, name, null);
            if (!int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var value))
                throw new UnexpectedValueException(name);
            return value;
        }

        /// <summary>
        /// The enum member is named (case-insensitively) or given by its number; a missing attribute
        /// gives the default, an unknown text throws.
        /// </summary>
        public static T GetAttributeEnumByXPath<T>(this XElement element, string xPath, T defaultValue) where T : struct, System.Enum
        {
            var text = GetAttributeStringByXPath(element, xPath, null);
            if (text == null)
                return defaultValue;
            if (!System.Enum.TryParse(text, true, out T value))
                throw new UnexpectedValueException(xPath);
            return value;
        }

        private static bool ParseBool(string text, string name, bool defaultValue)
        {
            if (text == null)
                return defaultValue;
            if (!bool.TryParse(text, out var value))
                throw new UnexpectedValueException(name);
            return value;
        }
    }
}
