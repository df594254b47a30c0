/*
 * Turns a resource element into an application object. The constructor requires a name and
 * collects the resource's globalVars elements, in document order, as children whose parent is this
 * object. Import adds only the application itself, with its addData. The global variable lists are
 * handed out through Children.
 */
using System;
using System.Xml;
using System.Xml.Schema;

using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Utilities;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Import object for a resource of a configuration: it becomes an application below the
    /// configuration's device, with its global variable lists below it.
    /// </summary>
    internal class ResourcePLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        private string _stName;
        private IPLCopenXMLImportObject[] _children;

        internal ResourcePLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
            if (!rootElement.HasAttribute("name"))
                throw new XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_Resource_NameMissing);
            _stName = rootElement.GetAttribute("name");

            //    Resource objects may have sub objects: global variable lists
            LList<IPLCopenXMLImportObject> lstSubObject = new LList<IPLCopenXMLImportObject>();
            // Only direct child elements named exactly "globalVars" are taken; anything else, and
            // any deeper element, is skipped. With none, Children is an empty array, never null.
            foreach (XmlNode node in rootElement.ChildNodes)
                if (node is XmlElement && node.Name == "globalVars")
                    lstSubObject.Add(new GlobalVarsPLCopenXMLImportObject(this, (XmlElement)node));
            _children = lstSubObject.ToArray();
        }

        public override IPLCopenXMLImportObject[] Children
        {
            get { return _children; }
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
            // The guid from AddObject is passed through unchanged as this resource's result.
            return AddObject(nProjectHandle, parentObjectGuid, Name, obj, reporter);
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return null; }
        }
    }
}
