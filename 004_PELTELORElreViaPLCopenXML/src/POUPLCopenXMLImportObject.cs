/*
 * Imports a POU element. The constructor gathers actions and transitions, plus methods and
 * properties from PPX data, as children. Import first obtains an object from the overridable
 * CreatePOUObject, then produces the declaration text. That text comes ready-made from
 * GetInterfaceAsPlainText, or is assembled from the pouType, access modifiers, name, inheritance,
 * return type and variable lists, and the registered addData readers may rewrite it. The body,
 * build, SIL2 and SFC properties follow. Finally the text goes into the object's interface,
 * customer addData is applied, and the inherited AddObject adds the object and returns its Guid.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.IO.Compression;

using _3S.ElreVia.POUObject;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.ActionObject;
using _3S.ElreVia.SFCObject;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;

using _3S.ElreVia.DeviceObject;

using _3S.ElreVia.VarDeclObject;

using _3S.ElreVia.Utilities;

namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class POUPLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        internal POUPLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
            // A missing name throws during tree construction, before anything is imported.
            if (!rootElement.HasAttribute("name"))
                throw new XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_Pou_NameMissing);

            _stName = rootElement.GetAttribute("name");

            //    POU objects may have sub objects: actions and transitions
            LList<IPLCopenXMLImportObject> lstSubObject = new LList<IPLCopenXMLImportObject>();

            XmlElement xmlchild = rootElement["actions"];
            if (xmlchild != null)
                foreach (XmlNode node in xmlchild.ChildNodes)
                    if (node is XmlElement && node.Name == "action")
                        lstSubObject.Add(new ActionPLCopenXMLImportObject(this, (XmlElement)node));

            xmlchild = rootElement["transitions"];
            if (xmlchild != null)
                foreach (XmlNode node in xmlchild.ChildNodes)
                    if (node is XmlElement && node.Name == "transition")
                        lstSubObject.Add(new TransitionPLCopenXMLImportObject(this, (XmlElement)node));

            // Methods and properties come from PPX data elements selected by path, not from direct
            // children, and they pass false as the third argument.
            foreach (XmlElement method in GetPPXDataElements(rootElement, "/method"))
                lstSubObject.Add(new MethodPLCopenXMLImportObject(this, method, false));

            foreach (XmlElement property in GetPPXDataElements(rootElement, "/property"))
                lstSubObject.Add(new PropertyPLCopenXMLImportObject(this, property, false));

            // Child order is actions, then transitions, then methods, then properties.
            _children = lstSubObject.ToArray();
        }

        #region properties

        public override IPLCopenXMLImportObject[] Children
        {
            get { return _children; }
        }

        public override PLCopenXMLObjectType Type
        {
            get { return PLCopenXMLObjectType.POU; }
        }

        public override string Name
        {
            get { return _stName; }
        }

        #endregion

        #region methdos

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            //      Create IPOUObject
            _3S.ElreVia.POUObject.IPOUObject obj = CreatePOUObject;

            // Build property
            IBuildProperty buildprop = null;

            // - Import contents of <interface>
            string strDef = GetInterfaceAsPlainText(RootElement, true);
            if (strDef == null)
            {
                string strPouType = RootElement.GetAttribute("pouType");

                string strType;
                // Only the three known pouType values map to a keyword. Any other value reports an
                // error and returns Guid.Empty before anything is added to the project.
                switch (strPouType)
                {
                    case "function":
                        strType = "FUNCTION";
                        break;

                    case "functionBlock":
                        strType = "FUNCTION_BLOCK";
                        break;

                    case "program":
                        strType = "PROGRAM";
                        break;

                    default:
                        reporter.ReportError(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_Pou_PouTypeWrong);
                        return Guid.Empty;
                }

                LStringBuilder sbInterface = new LStringBuilder();

                XmlElement interfacexml = RootElement["interface"];
                // Attribute lines are written first, each on its own line, so they sit above the
                // header.
                IEnumerable<string> attList = GetAttributesFromAddData(interfacexml);
                if (attList != null)
                    foreach (string att in attList)
                        sbInterface.AppendLine(att);

                sbInterface.Append(strType);

                if (interfacexml != null)
                {
                    // Each accessmodifiers entry appends its flags between the keyword and the
                    // name, in the fixed order FINAL, INTERNAL, PROTECTED, PRIVATE. For example,
                    // Final="true" with Private="1" gives "FUNCTION_BLOCK FINAL PRIVATE FB1".
                    // XmlConvert.ToBoolean accepts true, false, 1 and 0, and any other value
                    // becomes a schema exception naming the attribute.
                    foreach (XmlElement accModElement in GetPPXDataElements(interfacexml, "/accessmodifiers"))
                    {
                        try
                        {
                            if (accModElement.HasAttribute("Final") && XmlConvert.ToBoolean(accModElement.GetAttribute("Final")))
                                sbInterface.Append(" FINAL");
                        }
                        catch
                        {
                            throw new XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_AccessModifiers_FinalMalformed);
                        }

                        try
                        {
                            if (accModElement.HasAttribute("Internal") && XmlConvert.ToBoolean(accModElement.GetAttribute("Internal")))
                                sbInterface.Append(" INTERNAL");
                        }
                        catch
                        {
                            throw new XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_AccessModifiers_InternalMalformed);
                        }

                        try
                        {
                            if (accModElement.HasAttribute("Protected") && XmlConvert.ToBoolean(accModElement.GetAttribute("Protected")))
                                sbInterface.Append(" PROTECTED");
                        }
                        catch
                        {
                            throw new XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_AccessModifiers_ProtectedMalformed);
                        }

                        try
                        {
                            if (accModElement.HasAttribute("Private") && XmlConvert.ToBoolean(accModElement.GetAttribute("Private")))
                                sbInterface.Append(" PRIVATE");
                        }
                        catch
                        {
                            throw new XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_AccessModifiers_PrivateMalformed);
                        }
                    }
                }

                sbInterface.Append(" " + Name);

                if (interfacexml != null)
                {
                    string strExtends = null;
                    LList<string> lstImplements = new LList<string>();
                    // Only the first Extends across all pouinheritance entries is kept, while
                    // every Implements is collected.
                    foreach (XmlElement poudata in GetPPXDataElements(interfacexml, "/pouinheritance"))
                    {
                        foreach (XmlNode node in poudata.ChildNodes)
                        {
                            if (node is XmlElement && node.Name == "Extends" && strExtends == null)
                                strExtends = node.InnerXml;
                            else if (node is XmlElement && node.Name == "Implements")
                                lstImplements.Add(node.InnerXml);
                        }
                    }

                    if (!string.IsNullOrEmpty(strExtends))
                        sbInterface.Append(" EXTENDS " + strExtends);

                    // Implements names are joined with commas, so I1 and I2 give " IMPLEMENTS I1,
                    // I2".
                    if (lstImplements.Count > 0)
                    {
                        sbInterface.Append(" IMPLEMENTS " + lstImplements[0]);
                        for (int i = 1; i < lstImplements.Count; i++)
                            sbInterface.Append(", " + lstImplements[i]);
                    }

                    //          Return Type
                    XmlElement returnType = interfacexml["returnType"];
                    // A return type closes the header line as " : type"; without one, the header
                    // line simply ends.
                    if (returnType != null)
                    {
                        string returnTypeDeclaration = ReadPPXDataType(returnType, null, reporter);
                        sbInterface.AppendLine(" : " + returnTypeDeclaration);
                    }
                    else
                        sbInterface.AppendLine();

                    //          Variables and documentation
                    foreach (XmlNode node in interfacexml.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            string vartype = null;
                            bool constant;
                            IData[] addData = null;
                            switch (node.Name)
                            {
                                case "localVars":
                                    vartype = ReadPPXVarList((XmlElement)node, "VAR", "END_VAR", true, out constant, out addData, reporter);
                                    break;
                                case "tempVars":
                                    vartype = ReadPPXVarList((XmlElement)node, "VAR_TEMP", "END_VAR", true, out constant, out addData, reporter);
                                    break;
                                case "inputVars":
                                    vartype = ReadPPXVarList((XmlElement)node, "VAR_INPUT", "END_VAR", true, out constant, out addData, reporter);
                                    break;
                                case "outputVars":
                                    vartype = ReadPPXVarList((XmlElement)node, "VAR_OUTPUT", "END_VAR", true, out constant, out addData, reporter);
                                    break;
                                case "inOutVars":
                                    vartype = ReadPPXVarList((XmlElement)node, "VAR_IN_OUT", "END_VAR", true, out constant, out addData, reporter);
                                    break;
                                case "externalVars":
                                    vartype = ReadPPXVarList((XmlElement)node, "VAR_EXTERNAL", "END_VAR", true, out constant, out addData, reporter);
                                    break;
                                case "globalVars":
                                    vartype = ReadPPXVarList((XmlElement)node, "VAR_STAT", "END_VAR", true, out constant, out addData, reporter);
                                    break;
                                case "accessVars":
                                    vartype = ReadPPXVarList((XmlElement)node, "VAR_ACCESS", "END_VAR", true, out constant, out addData, reporter);
                                    break;
                            }
                            if (!string.IsNullOrEmpty(vartype))
                            {
                                // Each registered reader receives this list's addData and may
                                // rewrite vartype by reference. The readers run in sequence, each
                                // seeing the previous reader's result.
                                if (addData != null && addData.Length > 0)                                  // any AddData in this VAR_xyzList
                                {
                                    foreach (IPLCopenXMLAddDataReader reader in APEnvironment.PLCopenXMLAddDataReaders)
                                    {
                                        reader.ReadAddDataVarList(addData, node.Name, ref vartype, reporter);   // call the addDataReaders for each VAR_xyzList
                                    }
                                }
                                sbInterface.AppendLine(vartype);
                            }
                        }
                    }

                    // comment 
                    if (interfacexml["documentation"] != null)
                    {
                        string comment = ReadPPXFormattedText(interfacexml["documentation"]);
                        comment = GetDocumentation(comment, false);
                        if (comment != null)
                            sbInterface.Insert(0, comment);
                    }
                }

                // For example, function block FB1 with FINAL, EXTENDS Base and one local list
                // yields the attribute lines, then "FUNCTION_BLOCK FINAL FB1 EXTENDS Base", then
                // the VAR ... END_VAR block.
                strDef = sbInterface.ToString();

                //      Read AddData for Interface first
                IData[] interfaceAddData = interfacexml != null ? GetAddData(interfacexml["addData"], reporter) : null;

                if (interfaceAddData != null && interfaceAddData.Length > 0)
                {
                    foreach (IPLCopenXMLAddDataReader reader in APEnvironment.PLCopenXMLAddDataReaders)
                        reader.ReadAddDataInterface(interfaceAddData, ref strDef, reporter);
                }
            }

            //      - Import contents of <body>
            XmlElement xmlBodyElem = RootElement["body"];
            if (xmlBodyElem != null)
            {
                // The body is read against obj; a null result leaves whatever implementation
                // CreatePOUObject gave the object.
                IImplementationObject xmlimplObj = ReadPPXBody(xmlBodyElem, obj, reporter);

                if (xmlimplObj != null)
                    obj.Implementation = xmlimplObj;
            }

            // Only documentation inside the interface element is imported; documentation at POU
            // level is reported and dropped.
            if (RootElement["documentation"] != null)
                reporter.ReportWarning(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportWarning_Pou_DocumentationIgnored);

            // Build property
            buildprop = GetBuildProperty(RootElement, true, reporter);

            // SIL2
            IObjectProperty sil2Prop = GetSIL2ObjectProperty(RootElement, reporter);

            // SFC
            _3S.ElreVia.SFCObject.ISFCProperty2 sfcProp = GetSFCObjectProperty(RootElement, reporter);
            // SFC settings need an SFC implementation; otherwise they are discarded with a
            // warning.
            if (sfcProp != null && !(obj.Implementation is _3S.ElreVia.SFCObject.ISFCImplementationObject))
            {
                sfcProp = null;
                reporter.ReportWarning(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportWarning_Pou_SFCSettingsIgnored);
            }

            ((_3S.ElreVia.VarDeclObject.ITextVarDeclObject)obj.Interface).TextDocument.Text = strDef;

            //            AddData Read
            ReadCustomerAddData(RootElement["addData"], obj, PLCopenXMLObjectType.POU, reporter);

            //      from AbstractPLCopenXMLImportObject
            return AddObject(nProjectHandle, parentObjectGuid, Name, obj, new IObjectProperty[] { buildprop, sfcProp, sil2Prop }, reporter);
        }

        protected virtual _3S.ElreVia.POUObject.IPOUObject CreatePOUObject
        {
            get
            {
                // By default this creates a plain POU; the check-function import overrides it.
                return APEnvironment.CreatePOUObject();
            }
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return s_objectFactory; }
        }
        /// <summary>
        /// Resolved once at type initialization and shared by all instances.
        /// </summary>
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(
            new Guid("{39C4ED2B-903C-464c-9041-7DF4ECEE9609}"));


        #endregion

        #region fields

        private string _stName;
        IPLCopenXMLImportObject[] _children;

        #endregion
    }
}
