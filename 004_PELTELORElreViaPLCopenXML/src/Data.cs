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
    }

    internal class Data : IData
    {
        internal Data(XmlElement dataElement, IPLCopenXMLImportReporter reporter)
        {
            _stName = dataElement.GetAttribute("name");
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

        private string _stName;
        private XmlElement _element;
    }
}
