using System;
using System.Xml;
using System.Xml.Schema;

using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Import object for a resource of a configuration: it becomes an application below the
    /// configuration's device.
    /// </summary>
    internal class ResourcePLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        private string _stName;

        internal ResourcePLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
            if (!rootElement.HasAttribute("name"))
                throw new XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_Resource_NameMissing);
            _stName = rootElement.GetAttribute("name");
        }

        public override IPLCopenXMLImportObject[] Children
        {
            get { return null; }
        }

        public override PLCopenXMLObjectType Type
        {
            get { return PLCopenXMLObjectType.Resource; }
        }

        public override string Name
        {
            get { return _stName; }
        }

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            IApplicationObject obj = APEnvironment.CreateApplicationObject();
            ReadCustomerAddData(RootElement["addData"], obj, PLCopenXMLObjectType.Resource, reporter);
            return AddObject(nProjectHandle, parentObjectGuid, Name, obj, reporter);
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return null; }
        }
    }
}
