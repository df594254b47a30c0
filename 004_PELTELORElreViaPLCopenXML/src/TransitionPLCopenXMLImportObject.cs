/*
 * Imports a transition element as a leaf object. Import creates a transition object and reads the
 * body only when that object implements ITransitionObject2. It warns that documentation is
 * ignored, applies the build property and customer addData, and adds the object through the
 * inherited AddObject, returning its Guid.
 */
using System;
using System.Xml;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;

using _3S.ElreVia.TransitionObject;
using _3S.ElreVia.ImplementationObject;

namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class TransitionPLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        private string _stName;

        internal TransitionPLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
            // A missing name throws during tree construction, before anything is imported.
            if (!rootElement.HasAttribute("name"))
                throw new System.Xml.Schema.XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_Transition_NameMissing);

            _stName = rootElement.GetAttribute("name");
        }

        #region properties

        public override IPLCopenXMLImportObject[] Children
        {
            // Null marks a transition as a leaf.
            get { return null; }
        }

        public override PLCopenXMLObjectType Type
        {
            get { return PLCopenXMLObjectType.Transition; }
        }

        public override string Name
        {
            get { return _stName; }
        }

        #endregion

        #region methdos

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            XmlElement xmlBodyElem = RootElement["body"];

            // Import Content Of <body>
            ITransitionObject obj = APEnvironment.CreateTransitionObject();

            // Unlike the action import, the body is not read at all when ITransitionObject2 is
            // missing. A null result leaves the object without an implementation.
            if (xmlBodyElem != null)
                if (obj is ITransitionObject2)
                {
                    IImplementationObject impl = ReadPPXBody(xmlBodyElem, obj, reporter);

                    if (impl != null)
                        ((ITransitionObject2)obj).SetImplementation(impl);
                }

            // Transition documentation is only reported, not imported.
            if (RootElement["documentation"] != null)
                reporter.ReportWarning(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportWarning_Transition_DocumentationIgnored);

            // Build property
            IBuildProperty buildprop = GetBuildProperty(RootElement, true, reporter);

            // Applied before AddObject, so the data is part of the object when it is added.
            ReadCustomerAddData(RootElement["addData"], obj, PLCopenXMLObjectType.Transition, reporter);

            //      from AbstractPLCopenXMLImportObject
            return AddObject(nProjectHandle, parentObjectGuid, Name, obj, new IObjectProperty[] { buildprop }, reporter);
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return s_objectFactory; }
        }
        /// <summary>
        /// Resolved once at type initialization and shared by all instances.
        /// </summary>
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(
            new Guid("{49F5A79E-8F4C-4bb7-9D1E-B78C0AA7A4F8}"));

        #endregion
    }
}
