/*
 * Turns a PLCopen XML union element into a DUT object. Import uses an interface already given as
 * plain text, or else builds one from the element's variable list wrapped in a TYPE ... UNION ...
 * END_UNION ... END_TYPE frame. It then stores the text in a new DUT together with the element's
 * build property and customer addData, and adds it under the parent.
 */
using System;
using System.Windows.Forms;

using System.Xml;
using System.Xml.Schema;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class UnionPLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        private string _stName;

        internal UnionPLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
            // The name is required because it appears in the TYPE header and as the object name
            // passed to AddObject.
            if (!rootElement.HasAttribute("name")) { throw new XmlSchemaException(Properties.Resources.ImportError_Union_NameMissing); }
            _stName = rootElement.GetAttribute("name");
        }

        public override IPLCopenXMLImportObject[] Children { get { return null; } }
        public override PLCopenXMLObjectType Type { get { return PLCopenXMLObjectType.DataType; } }
        public override string Name { get { return _stName; } }

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            // check if the interface is already available as plain text
            string stPPXTextInterface = GetInterfaceAsPlainText(RootElement, true);

            if (stPPXTextInterface == null)
            {
                IData[] data;
                // For a union named U, the text opens with "TYPE U :" and UNION and closes with
                // END_UNION and END_TYPE. The members come from the element's variable list.
                stPPXTextInterface = ReadPPXVarListPlain(RootElement, "TYPE " + Name + " :\n\rUNION", "END_UNION\n\rEND_TYPE", out data, reporter);
            }

            IBuildProperty bp = GetBuildProperty(RootElement, true, reporter);

            _3S.ElreVia.DutObject.IDUTObject dut = APEnvironment.CreateDUTObject();
            ((ITextVarDeclObject)dut.Interface).TextDocument.Text = stPPXTextInterface;
            ReadCustomerAddData(RootElement["addData"], dut, PLCopenXMLObjectType.Union, reporter);
            return AddObject(nProjectHandle, parentObjectGuid, Name, dut, new IObjectProperty[] { bp }, reporter);
        }

        /// <summary>
        /// The factory is looked up once when the type is loaded and is shared by all instances.
        /// </summary>
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(new Guid("{661FEE33-9787-4975-9672-A21A5E4D3FB2}"));
        protected override IObjectFactory ObjectFactory { get { return s_objectFactory; } }
    }
}
