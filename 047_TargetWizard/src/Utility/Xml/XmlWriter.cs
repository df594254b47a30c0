using System.Linq;
using System.Xml.Linq;

namespace Utility.Xml
{
    /// <summary>
    /// Writes into the wizard XML by simple paths ("A/B/@Attr"), making the elements on the way.
    /// </summary>
    public static class XmlWriter
    {
        /// <summary>
        /// Sets each path's attribute (or element value), making missing elements.
        /// </summary>
        public static void UpdateValuesByXPath(this XElement root, params (string XPath, object Value)[] values)
        {
            foreach (var (xPath, value) in values)
            {
                var steps = xPath.Split('/');
                var last = steps.Last();
                var element = GetOrCreate(root, last.StartsWith("@") ? steps.Take(steps.Length - 1) : steps);
                if (last.StartsWith("@"))
                    element.SetAttributeValue(last.Substring(1), value);
                else
                    element.Value = value?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// Always adds a new last element of the path, with the value and attributes given; the
        /// elements before it are made only where missing.
        /// </summary>
        public static XElement CreateNewElementsByXPath(this XElement root, string xPath, object value, params (string Name, object Value)[] attributes)
        {
            var steps = xPath.Split('/');
            var parent = GetOrCreate(root, steps.Take(steps.Length - 1));
            var element = new XElement(steps.Last());
            if (value != null)
                element.Value = value.ToString();
            foreach (var (name, attributeValue) in attributes)
                element.SetAttributeValue(name, attributeValue);
            parent.Add(element);
            return element;
        }

        private static XElement GetOrCreate(XElement root, System.Collections.Generic.IEnumerable<string> steps)
        {
            var element = root;
            foreach (var step in steps)
            {
                var child = element.Element(step);
                if (child == null)
                {
                    child = new XElement(step);
                    element.Add(child);
                }
                element = child;
            }
            return element;
        }
    }
}
