/*
 * A POU import that yields a check-function POU instead of a plain one. It overrides only the
 * object factory and CreatePOUObject, and inherits all XML reading and importing.
 */
using System;
using System.Xml;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.POUObject;

using System.Reflection;


namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class POUCheckFunctionPLCopenXMLImportObject : POUPLCopenXMLImportObject
    {
        internal POUCheckFunctionPLCopenXMLImportObject(IPLCopenXMLImportObject parent, _3S.ElreVia.POUObject.CheckFunctionSelection cfs, XmlElement rootElement)
            : base(parent, rootElement)
        {
            // Kept for CreatePOUObject, which applies it to every POU object it creates.
            _cfs = cfs;
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return s_objectFactory; }
        }
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(
            new Guid("{D4955C6E-C670-4d2e-8BDB-DD1CC034A9E4}"));

        protected override _3S.ElreVia.POUObject.IPOUObject CreatePOUObject
        {
            get
            {
                _3S.ElreVia.POUObject.IPOUObject obj = APEnvironment.CreatePOUObjectCheckFunction();

                //      Kind Of Check Function Variable
                PropertyInfo pi = obj.GetType().GetProperty("KindOfCheckFunction");
                if (pi != null)
                    pi.SetValue(obj, _cfs, null);

                return obj;
            }
        }

        private _3S.ElreVia.POUObject.CheckFunctionSelection _cfs;
    }
}
