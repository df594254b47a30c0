/*
 * Builds a property object, or an interface property object, from a property element and adds its
 * Get and Set accessors below it. The constructor only reads the name and the optional ObjectId.
 * Import creates the object, fills its declaration text, attaches the build property and the
 * addData, and adds it with AddObject. Only if that returns a non-empty guid are the accessors
 * imported, Get before Set. _bInterface is fixed in the constructor and decides both which object
 * kind is made and whether an accessor's interface and body are read or only warned about.
 */
using System;
using System.Xml;
using System.Xml.Schema;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.PropertyObject;
using _3S.ElreVia.VarDeclObject;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Import object for a property of a program unit or an interface. The property's type comes
    /// from its interface's return type; its GetAccessor and SetAccessor elements become the
    /// accessors below it. Accessors of an interface property have no declaration or body of their
    /// own, so those are ignored with a warning.
    /// </summary>
    internal class PropertyPLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        /// <summary>
        /// Taken from the required name attribute; it is both the value of Name and the name the
        /// object is added under.
        /// </summary>
        private string _stName;
        /// <summary>
        /// Set by the caller. When true, the property and both accessors become interface objects,
        /// and the accessors' declarations and bodies are never read.
        /// </summary>
        private bool _bInterface;

        internal PropertyPLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement, bool bInterface)
            : base(parent, rootElement)
        {
            // A missing name stops construction with an XmlSchemaException. An attribute that is
            // present but empty passes this check and gives an empty name.
            if (!rootElement.HasAttribute("name"))
                throw new XmlSchemaException(Resources.ImportError_Property_NameMissing);
            _stName = rootElement.GetAttribute("name");
            // When there is no ObjectId attribute, _objectId keeps whatever value the base
            // constructor left in it.
            if (rootElement.HasAttribute("ObjectId"))
                _objectId = rootElement.GetAttribute("ObjectId");
            _bInterface = bInterface;
        }

        public override IPLCopenXMLImportObject[] Children
        {
            // The accessors are not exposed as children; Import itself creates them directly below
            // the property.
            get { return null; }
        }

        public override PLCopenXMLObjectType Type
        {
            get { return PLCopenXMLObjectType.Property; }
        }

        public override string Name
        {
            get { return _stName; }
        }

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            // Declaration text that is already given in plain-text form takes precedence. Only
            // when GetInterfaceAsPlainText returns null is a declaration built from the interface
            // element with the PROPERTY keyword and the property's name.
            string strDef = GetInterfaceAsPlainText(RootElement, true) ?? MethodPLCopenXMLImportObject.BuildDeclaration("PROPERTY", Name, RootElement["interface"], reporter);

            IObject obj;
            // Both branches put the same declaration text into the interface's text document. The
            // cast requires the created object's Interface to implement ITextVarDeclObject;
            // otherwise it throws InvalidCastException.
            if (_bInterface)
            {
                IInterfacePropertyObject ipo = APEnvironment.CreateInterfacePropertyObject();
                ((ITextVarDeclObject)ipo.Interface).TextDocument.Text = strDef;
                obj = ipo;
            }
            else
            {
                IPropertyObject po = APEnvironment.CreatePropertyObject();
                ((ITextVarDeclObject)po.Interface).TextDocument.Text = strDef;
                obj = po;
            }

            // The build property is read before the object is added, because it is passed to
            // AddObject as the object's only object property.
            IBuildProperty buildprop = GetBuildProperty(RootElement, true, reporter);
            ReadCustomerAddData(RootElement["addData"], obj, PLCopenXMLObjectType.Property, reporter);

            Guid propertyGuid = AddObject(nProjectHandle, parentObjectGuid, Name, obj, new IObjectProperty[] { buildprop }, reporter);
            // An empty guid means the property was not added. Returning before the accessors
            // ensures they are never added below a parent that does not exist.
            if (propertyGuid == Guid.Empty)
                return Guid.Empty;

            // Each accessor gets its own three warning texts, so a warning names the right
            // accessor. An absent GetAccessor or SetAccessor element simply produces no accessor.
            ImportAccessor(nProjectHandle, propertyGuid, "Get", RootElement["GetAccessor"], Resources.ImportWarning_GetAccessor_InterfaceIgnored, Resources.ImportWarning_GetAccessor_BodyIgnored, Resources.ImportWarning_GetAccessor_DocumentationIgnored, reporter);
            ImportAccessor(nProjectHandle, propertyGuid, "Set", RootElement["SetAccessor"], Resources.ImportWarning_SetAccessor_InterfaceIgnored, Resources.ImportWarning_SetAccessor_BodyIgnored, Resources.ImportWarning_SetAccessor_DocumentationIgnored, reporter);
            return propertyGuid;
        }

        /// <summary>
        /// Adds the Get or Set accessor below the property: its declaration ("METHOD Get : Type" with
        /// its own variables) and body; for an interface property only the accessor itself.
        /// </summary>
        private void ImportAccessor(int nProjectHandle, Guid propertyGuid, string stName, XmlElement accessorElement, string stInterfaceIgnored, string stBodyIgnored, string stDocumentationIgnored, IPLCopenXMLImportReporter reporter)
        {
            // Without an element no accessor object is created at all, so a property can end up
            // with only one accessor or with none.
            if (accessorElement == null)
                return;

            // Documentation is dropped with a warning for both interface and non-interface
            // properties.
            if (accessorElement["documentation"] != null)
                reporter.ReportWarning(stDocumentationIgnored);

            IObject accessor;
            if (_bInterface)
            {
                // For an interface property, the interface and body are warned about and never
                // read, and its addData is not read either.
                if (accessorElement["interface"] != null)
                    reporter.ReportWarning(stInterfaceIgnored);
                if (accessorElement["body"] != null)
                    reporter.ReportWarning(stBodyIgnored);
                accessor = APEnvironment.CreateInterfacePropertyAccessorObject();
            }
            else
            {
                IPropertyAccessorObject pao = APEnvironment.CreatePropertyAccessorObject();
                XmlElement interfacexml = accessorElement["interface"];
                // The property's type is copied only when the accessor has its own interface
                // without a returnType and the property has an interface. For example, with a
                // property returnType of INT and an accessor interface that holds only local
                // variables, a deep clone of the INT returnType is prepended. BuildDeclaration
                // then sees it as the accessor's return type. The node is cloned because inserting
                // the original node would move it out of the property's interface. This changes
                // the source XML document.
                if (interfacexml != null && interfacexml["returnType"] == null && RootElement["interface"] != null)
                {
                    // The accessor's type is the property's.
                    XmlElement returnType = RootElement["interface"]["returnType"];
                    if (returnType != null)
                        interfacexml.PrependChild(returnType.CloneNode(true));
                }
                // The fallback uses the accessor's own interface, or the property's interface when
                // the accessor has none, with the METHOD keyword and the name "Get" or "Set".
                string strDef = GetInterfaceAsPlainText(accessorElement, true) ?? MethodPLCopenXMLImportObject.BuildDeclaration("METHOD", stName, interfacexml ?? RootElement["interface"], reporter);
                ((ITextVarDeclObject)pao.Interface).TextDocument.Text = strDef;
                if (accessorElement["body"] != null)
                {
                    IImplementationObject impl = ReadPPXBody(accessorElement["body"], pao, reporter);
                    // When ReadPPXBody returns null, the accessor keeps the implementation it was
                    // created with.
                    if (impl != null)
                        pao.Implementation = impl;
                }
                ReadCustomerAddData(accessorElement["addData"], pao, PLCopenXMLObjectType.Accessor, reporter);
                accessor = pao;
            }

            // Whether the accessor was actually added is not checked; the property's guid is
            // returned either way.
            AddObjectBelowObject(nProjectHandle, propertyGuid, stName, accessor, reporter);
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return s_objectFactory; }
        }
        /// <summary>
        /// Looked up once, when the type is initialised, and shared by every instance.
        /// </summary>
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(
            new Guid("{e2c7a914-3f58-4b0d-a6e1-95d4b7c3f826}"));
    }
}
