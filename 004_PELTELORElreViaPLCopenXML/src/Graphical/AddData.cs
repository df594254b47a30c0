using System.Collections.Generic;
using System.Xml;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// The addData of a graphical element: data entries by name, each with its content document and
    /// what a reader that does not know it is to do ("preserve", "discard", "implementation").
    /// </summary>
    internal class AddData
    {
        private readonly IDictionary<string, XmlDocument> _data;
        private readonly Dictionary<string, string> _handleUnknown = new Dictionary<string, string>();

        internal AddData(IDictionary<string, XmlDocument> data)
        {
            _data = data;
        }

        /// <summary>Reads the data entries of an addData element (null gives an empty set).</summary>
        internal AddData(XmlElement addDataElement, IPLCopenXMLImportReporter reporter)
            : this(new Dictionary<string, XmlDocument>())
        {
            IData[] data = AbstractPLCopenXMLImportObject.GetAddData(addDataElement, reporter);
            if (data == null)
                return;
            foreach (IData d in data)
            {
                if (d.Element != null)
                    AddNewData(d.Name, d.HandleUnknown, d.Element);
            }
        }

        internal void AddNewData(string stName, string stHandleUnknown, XmlNode content)
        {
            var doc = content as XmlDocument;
            if (doc == null)
            {
                doc = new XmlDocument();
                doc.AppendChild(doc.ImportNode(content, true));
            }
            _data[stName] = doc;
            _handleUnknown[stName] = stHandleUnknown;
        }

        /// <summary>The content of the data entry with the name, or null.</summary>
        internal XmlElement this[string stName]
        {
            get
            {
                XmlDocument doc;
                return _data.TryGetValue(stName, out doc) ? doc.DocumentElement : null;
            }
        }

        internal void Dump(XmlWriter writer)
        {
            if (_data.Count == 0)
                return;
            writer.WriteStartElement("addData");
            foreach (KeyValuePair<string, XmlDocument> entry in _data)
            {
                string stHandleUnknown;
                writer.WriteStartElement("data");
                writer.WriteAttributeString("name", entry.Key);
                writer.WriteAttributeString("handleUnknown", _handleUnknown.TryGetValue(entry.Key, out stHandleUnknown) && stHandleUnknown != null ? stHandleUnknown : "implementation");
                entry.Value.DocumentElement.WriteTo(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
