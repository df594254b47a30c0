// Stand-in for the host platform: the XML helpers of the host's utilities, as the visualisation's conversion of
// stored language models calls them.
using System.IO;
using System.Xml;

namespace PELTELOR.ElreVia.Utilities
{
    public static class XmlUtils
    {
        /// <summary>The node's XML as text (a document without its declaration).</summary>
        public static string GetXmlAsString(XmlNode node)
        {
            if (node == null)
                return null;
            using (StringWriter sw = new StringWriter())
            {
                XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Auto };
                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
                    node.WriteTo(writer);
                }
                return sw.ToString();
            }
        }
    }
}
