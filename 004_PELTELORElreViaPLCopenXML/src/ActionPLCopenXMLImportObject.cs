/*
 * Turns one PLCopenXML action element into a project action object. The constructor only captures
 * the mandatory name, and all reading happens in Import. Import fills a new action object from the
 * body, collects the build and SFC properties and applies customer addData. It then passes the
 * object and its properties to the inherited AddObject, whose result is returned. Actions have no
 * sub objects.
 */
using System;
using System.Xml;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;

using _3S.ElreVia.ActionObject;
using _3S.ElreVia.SFCObject;
using _3S.ElreVia.ImplementationObject;

namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class ActionPLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        private string _stName;

        internal ActionPLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
            // A missing name throws while the import tree is still being built, so the failure
            // surfaces before anything is added to the project.
            if (!rootElement.HasAttribute("name"))
                throw new System.Xml.Schema.XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_Action_NameMissing);

            _stName = rootElement.GetAttribute("name");
        }

        #region properties

        public override IPLCopenXMLImportObject[] Children
        {
            // Null, rather than an empty array, marks an action as a leaf.
            get { return null; }
        }

        public override PLCopenXMLObjectType Type
        {
            get { return PLCopenXMLObjectType.Action; }
        }

        public override string Name
        {
            get { return _stName; }
        }

        #endregion

        #region methods

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            XmlElement xmlBodyElem = RootElement["body"];


            // Import Content Of <body>
            IActionObject obj = APEnvironment.CreateActionObject();

            if (xmlBodyElem != null)
            {
                IImplementationObject impl = ReadPPXBody(xmlBodyElem, obj, reporter);

                // The body's implementation is only attached when the object also implements
                // IActionObject2; otherwise the body is read but not stored.
                if (impl != null && obj is IActionObject2)
                    ((IActionObject2)obj).SetImplementation(impl);
            }

            if (RootElement["documentation"] != null)
                reporter.ReportWarning(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportWarning_Action_DocumentationIgnored);

            // Build property
            IBuildProperty buildprop = GetBuildProperty(RootElement, true, reporter);

            // SFC
            ISFCProperty2 sfcProp = GetSFCObjectProperty(RootElement, reporter);
            // SFC settings only make sense for an SFC body. For example, an ST body that carries
            // SFC settings drops the property and reports a warning instead of failing.
            if (sfcProp != null && !(obj.Implementation is ISFCImplementationObject))
            {
                sfcProp = null;
                reporter.ReportWarning(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportWarning_Pou_SFCSettingsIgnored);
            }

            // Customer addData is applied to obj before AddObject, so it is already part of the
            // object when it is added.
            ReadCustomerAddData(RootElement["addData"], obj, PLCopenXMLObjectType.Action, reporter);

            //      from AbstractPLCopenXMLImportObject
            return AddObject(nProjectHandle, parentObjectGuid, Name, obj, new IObjectProperty[] { buildprop, sfcProp }, reporter);
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return s_objectFactory; }
        }
        /// <summary>
        /// Resolved once when the type is initialized and shared by every instance.
        /// </summary>
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(
            new Guid("{00393DE5-D8B3-4ff3-845F-37AAB59A22C5}"));


        #endregion
    }

}
