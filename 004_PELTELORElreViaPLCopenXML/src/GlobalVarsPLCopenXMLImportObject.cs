using System;
using System.Xml;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Import object for a global variable list (a resource's globalVars, or the project's globalvars addData entry):
    /// it becomes a GVL, a persistent variable list when its declaration is persistent. The declaration is the
    /// list's plain text where its addData gives one, else it is built from its variables as VAR_GLOBAL.
    /// </summary>
    internal class GlobalVarsPLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        private string _stName;

        internal GlobalVarsPLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
            _stName = rootElement.GetAttribute("name");
        }

        public override IPLCopenXMLImportObject[] Children
        {
            get { return null; }
        }

        public override PLCopenXMLObjectType Type
        {
            get { return PLCopenXMLObjectType.GlobalVars; }
        }

        public override string Name
        {
            get { return _stName; }
        }

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            bool persistent;
            string stDeclaration = GetInterfaceAsPlainText(RootElement, true, out persistent);
            if (stDeclaration == null)
            {
                IData[] addData;
                stDeclaration = ReadPPXVarList(RootElement, "VAR_GLOBAL", "END_VAR", false, out persistent, out addData, reporter);
                if (addData != null && addData.Length > 0)
                {
                    foreach (IPLCopenXMLAddDataReader reader in APEnvironment.PLCopenXMLAddDataReaders)
                        reader.ReadAddDataVarList(addData, RootElement.Name, ref stDeclaration, reporter);
                }
            }

            IGVLObject gvl = persistent ? APEnvironment.CreateVarPersistentObject() : APEnvironment.CreateGVLObject();
            ((ITextVarDeclObject)gvl.Interface).TextDocument.Text = stDeclaration;
            ReadCustomerAddData(RootElement["addData"], gvl, PLCopenXMLObjectType.GlobalVars, reporter);
            return AddObject(nProjectHandle, parentObjectGuid, Name, gvl, reporter);
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return null; }
        }
    }
}
