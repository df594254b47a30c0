/*
 * Represents an interface element, with its methods and properties as children. Import takes the
 * declaration text ready-made from GetInterfaceAsPlainText when available. Otherwise it assembles
 * the text from the name, the Inheritance/Extends element, the attribute lines and the
 * documentation. That text is written into the new interface object's text document and customer
 * addData is applied. The object is then added through the inherited AddObject together with its
 * build property.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;


using _3S.ElreVia.InterfaceObject;


using _3S.ElreVia.Utilities;

using _3S.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class InterfacePLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        private string _stName;
        IPLCopenXMLImportObject[] _children;

        internal InterfacePLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
            if (!rootElement.HasAttribute("name"))
                throw new System.Xml.Schema.XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_Interface_NameMissing);
            _stName = rootElement.GetAttribute("name");
            // ObjectId is optional and is stored only when present.
            if (rootElement.HasAttribute("ObjectId"))
                _objectId = rootElement.GetAttribute("ObjectId");

            //    Interface objects may have sub objects: methods and properties
            LList<IPLCopenXMLImportObject> lstSubObject = new LList<IPLCopenXMLImportObject>();

            // Only the first Methods and the first Properties element are searched, and only their
            // direct Method or Property children count.
            XmlElement xmlchild = rootElement["Methods"];
            if (xmlchild != null)
                foreach (XmlNode node in xmlchild.ChildNodes)
                    if (node is XmlElement && node.Name == "Method")
                        lstSubObject.Add(new MethodPLCopenXMLImportObject(this, (XmlElement)node, true));

            xmlchild = rootElement["Properties"];
            if (xmlchild != null)
                foreach (XmlNode node in xmlchild.ChildNodes)
                    if (node is XmlElement && node.Name == "Property")
                        lstSubObject.Add(new PropertyPLCopenXMLImportObject(this, (XmlElement)node, true));

            _children = lstSubObject.ToArray();
        }

        #region properties

        public override IPLCopenXMLImportObject[] Children
        {
            get { return _children; }
        }

        public override PLCopenXMLObjectType Type
        {
            get { return PLCopenXMLObjectType.Interface; }
        }

        public override string Name
        {
            get { return _stName; }
        }

        #endregion

        #region methdos

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            string strDef = GetInterfaceAsPlainText(RootElement, false);
            // A null result means no plain-text declaration is available, so the text is built
            // from the structured elements below.
            if (strDef == null)
            {
                LStringBuilder sbInterface = new LStringBuilder();
                sbInterface.Append("INTERFACE " + Name);
                XmlElement xmlInheritance = RootElement["Inheritance"];
                if (xmlInheritance != null)
                {
                    XmlElement xmlExtends = xmlInheritance["Extends"];
                    if (xmlExtends != null)
                        sbInterface.Append(" EXTENDS " + xmlExtends.InnerXml);
                }
                sbInterface.AppendLine();

                IEnumerable<string> attributes = GetAttributes(RootElement["Attributes"]);
                if (attributes != null)
                {
                    LStringBuilder sbAttributes = new LStringBuilder();
                    foreach (string strAttribute in attributes)
                        sbAttributes.AppendLine(strAttribute);
                    // Inserting at position 0 puts the attributes above the header. Documentation
                    // is inserted at 0 afterwards, so the final order is documentation,
                    // attributes, then the INTERFACE line.
                    sbInterface.Insert(0, sbAttributes);
                }

                if (RootElement["documentation"] != null)
                {
                    string comment = ReadPPXFormattedText(RootElement["documentation"]);
                    // GetDocumentation may return null, in which case no comment is added.
                    comment = GetDocumentation(comment, false);
                    if (comment != null)
                        sbInterface.Insert(0, comment);
                }

                strDef = sbInterface.ToString();
            }

            // Passes false here, where the POU, action and transition imports pass true.
            IBuildProperty buildprop = GetBuildProperty(RootElement, false, reporter);

            IInterfaceObject obj = APEnvironment.CreateInterfaceObject();
            ((_3S.ElreVia.VarDeclObject.ITextVarDeclObject)obj.Interface).TextDocument.Text = strDef;

            //            AddData Read
            ReadCustomerAddData(RootElement["addData"], obj, PLCopenXMLObjectType.Interface, reporter);

            //      from AbstractPLCopenXMLImportObject
            return AddObject(nProjectHandle, parentObjectGuid, Name, obj, new IObjectProperty[] { buildprop }, reporter);
        }


        protected override IObjectFactory ObjectFactory
        {
            get { return s_objectFactory; }
        }
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(
            new Guid("{BA500454-239A-4e1c-91E7-B63C8126B31B}"));


        #endregion
    }

}
