/*
 * Creates a method object from its XML element: an interface method, or a program unit's method
 * with a body. The constructor requires the name attribute and may read an object id. Import then
 * builds the declaration text, writes it into the object's interface text and, for a unit's method
 * only, reads the body. It also attaches the build property and additional data, then passes
 * everything to AddObject. BuildDeclaration can also be used on its own to build the header and
 * variable sections of a method or accessor.
 */
using System;
using System.Xml;
using System.Xml.Schema;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.MethodObject;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Import object for a method of a program unit (from the unit's method data blocks) or of an
    /// interface (from its Methods element). An interface method has a declaration only, so a body
    /// given for it is ignored with a warning.
    /// </summary>
    internal class MethodPLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        private string _stName;
        private bool _bInterface;

        internal MethodPLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement, bool bInterface)
            : base(parent, rootElement)
        {
            // A missing name aborts construction with an XmlSchemaException carrying the resource
            // message.
            if (!rootElement.HasAttribute("name"))
                throw new XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_Method_NameMissing);
            _stName = rootElement.GetAttribute("name");
            // As for interfaces, the object id may also stand as an attribute.
            if (rootElement.HasAttribute("ObjectId"))
                _objectId = rootElement.GetAttribute("ObjectId");
            // Decides in Import which object kind is created and whether a body is read.
            _bInterface = bInterface;
        }

        public override IPLCopenXMLImportObject[] Children
        {
            // Null children make the importer stop after this object instead of descending.
            get { return null; }
        }

        public override PLCopenXMLObjectType Type
        {
            get { return PLCopenXMLObjectType.Method; }
        }

        public override string Name
        {
            get { return _stName; }
        }

        /// <summary>
        /// Builds the method with its declaration (the plain text when stored, else rebuilt from the
        /// interface element) and, for a unit's method, its body.
        /// </summary>
        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            // Stored plain text, when GetInterfaceAsPlainText returns it, is used as is. Only on
            // null is the declaration rebuilt from the interface element with the METHOD keyword.
            string strDef = GetInterfaceAsPlainText(RootElement, true) ?? BuildDeclaration("METHOD", Name, RootElement["interface"], reporter);

            if (RootElement["documentation"] != null)
                reporter.ReportWarning(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportWarning_Method_DocumentationIgnored);

            IObject obj;
            XmlElement xmlBodyElem = RootElement["body"];
            if (_bInterface)
            {
                IInterfaceMethodObject imo = APEnvironment.CreateInterfaceMethodObject();
                ((ITextVarDeclObject)imo.Interface).TextDocument.Text = strDef;
                if (xmlBodyElem != null)
                    reporter.ReportWarning(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportWarning_Method_BodyIgnored);
                obj = imo;
            }
            else
            {
                IPOUMethodObject pmo = APEnvironment.CreatePOUMethodObject();
                ((ITextVarDeclObject)pmo.Interface).TextDocument.Text = strDef;
                if (xmlBodyElem != null)
                {
                    IImplementationObject impl = ReadPPXBody(xmlBodyElem, pmo, reporter);
                    // When ReadPPXBody yields null, the method keeps whatever implementation it
                    // was created with.
                    if (impl != null)
                        pmo.Implementation = impl;
                }
                obj = pmo;
            }

            IBuildProperty buildprop = GetBuildProperty(RootElement, true, reporter);

            ReadCustomerAddData(RootElement["addData"], obj, PLCopenXMLObjectType.Method, reporter);

            // The build property is the only object property passed along.
            return AddObject(nProjectHandle, parentObjectGuid, Name, obj, new IObjectProperty[] { buildprop }, reporter);
        }

        /// <summary>
        /// The declaration of a method or accessor from its interface element: the header
        /// ("METHOD Name : Type"), then each variable section, as a unit's interface is written.
        /// </summary>
        internal static string BuildDeclaration(string stKeyword, string stName, XmlElement interfacexml, IPLCopenXMLImportReporter reporter)
        {
            LStringBuilder sb = new LStringBuilder();
            // The header always starts the text. Without a return type, or without an interface
            // element, it is just "METHOD Name" followed by a line break. With one, the text
            // ReadPPXDataType gives is appended after a colon.
            sb.Append(stKeyword + " " + stName);
            XmlElement returnType = interfacexml != null ? interfacexml["returnType"] : null;
            if (returnType != null)
                sb.AppendLine(" : " + ReadPPXDataType(returnType, null, reporter));
            else
                sb.AppendLine();

            if (interfacexml != null)
            {
                // Sections follow the order of the child nodes. Any other child, such as the
                // return type, documentation or whitespace, adds nothing.
                foreach (XmlNode node in interfacexml.ChildNodes)
                {
                    string stOpener = null;
                    switch (node.Name)
                    {
                        case "localVars": stOpener = "VAR"; break;
                        case "tempVars": stOpener = "VAR_TEMP"; break;
                        case "inputVars": stOpener = "VAR_INPUT"; break;
                        case "outputVars": stOpener = "VAR_OUTPUT"; break;
                        case "inOutVars": stOpener = "VAR_IN_OUT"; break;
                        case "externalVars": stOpener = "VAR_EXTERNAL"; break;
                        // Global variables of a method are written as static variables.
                        case "globalVars": stOpener = "VAR_STAT"; break;
                    }
                    if (stOpener != null && node is XmlElement)
                    {
                        bool persistent;
                        IData[] addData;
                        string stVarList = ReadPPXVarList((XmlElement)node, stOpener, "END_VAR", true, out persistent, out addData, reporter);
                        if (addData != null && addData.Length > 0)
                        {
                            foreach (IPLCopenXMLAddDataReader reader in APEnvironment.PLCopenXMLAddDataReaders)
                                reader.ReadAddDataVarList(addData, node.Name, ref stVarList, reporter);
                        }
                        sb.AppendLine(stVarList);
                    }
                }
            }
            // An interface with no variable sections gives the header line only.
            return sb.ToString();
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return s_objectFactory; }
        }
        /// <summary>
        /// Looked up once, when the type is first used, and shared by every method import object.
        /// </summary>
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(
            new Guid("{f8a5c2d1-6b3e-4a59-9d07-2e41c8b6a3f0}"));
    }
}
