using System.Xml;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// One addData/data entry of a PLCopen XML element: its name and its content element.
    /// </summary>
    public interface IData
    {
        string Name { get; }

        XmlElement Element { get; }

        /// <summary>What a reader that does not know the entry is to do with it.</summary>
        string HandleUnknown { get; }

        /// <summary>The entry's content as a provider hands it for writing.</summary>
        XmlNode Content { get; }
    }

    internal class Data : IData
    {
        internal Data(XmlElement dataElement, IPLCopenXMLImportReporter reporter)
        {
            if (!dataElement.HasAttribute("name"))
                reporter.ReportError(Properties.Resources.ImportError_Data_NameMissing);
            if (!dataElement.HasAttribute("handleUnknown"))
                reporter.ReportError(Properties.Resources.ImportError_Data_HandleUnknownMissing);
            _stName = dataElement.GetAttribute("name");
            _stHandleUnknown = dataElement.GetAttribute("handleUnknown");
            foreach (XmlNode child in dataElement.ChildNodes)
            {
                if (child is XmlElement)
                {
                    _element = (XmlElement)child;
                    break;
                }
            }
        }

        public string Name
        {
            get { return _stName; }
        }

        public XmlElement Element
        {
            get { return _element; }
        }

        public string HandleUnknown
        {
            get { return _stHandleUnknown; }
        }

        public XmlNode Content
        {
            get { return _element; }
        }

        private string _stName;
        private string _stHandleUnknown;
        private XmlElement _element;
    }
}
