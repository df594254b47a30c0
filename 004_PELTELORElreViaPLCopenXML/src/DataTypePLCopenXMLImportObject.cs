/*
 * Turns one PLCopen XML data type element into a DUT object in the project. The constructor reads
 * the required name. Import then either takes an interface already stored as plain text or builds
 * an IEC 61131-3 style TYPE ... END_TYPE declaration from the baseType, initialValue,
 * documentation, inheritance and attribute data, and stores that text in a new DUT. The build
 * property and customer addData come from the same root element, and the DUT is then added under
 * the given parent through the shared factory.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Xml;
using System.Xml.Schema;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class DataTypePLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        private string _stName;

        internal DataTypePLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
            // The name is required up front because Name appears both in the generated TYPE header
            // and as the object name passed to AddObject.
            if (!rootElement.HasAttribute("name")) { throw new XmlSchemaException(Properties.Resources.ImportError_DataType_NameMissing); }
            _stName = rootElement.GetAttribute("name");
        }

        /// <summary>
        /// A data type has no nested import objects, so there is nothing further to walk.
        /// </summary>
        public override IPLCopenXMLImportObject[] Children { get { return null; } }
        public override PLCopenXMLObjectType Type { get { return PLCopenXMLObjectType.DataType; } }
        public override string Name { get { return _stName; } }

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            // check if the interface is already available as plain text
            string stPPXTextInterface = GetInterfaceAsPlainText(RootElement, true);

            if (stPPXTextInterface == null)
            {
                XmlElement baseTypeElement = RootElement["baseType"];
                if (baseTypeElement == null)
                {
                    reporter.ReportError(Properties.Resources.ImportError_DataType_BaseTypeMissing);
                    return Guid.Empty;
                }

                // Enum value documentation is keyed by value name, ignoring case. Entries lacking
                // a Name or Documentation child are skipped, and a repeated name keeps the last
                // text read.
                LDictionary<string, string> enumValuesDocumentations = new LDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (XmlElement enumValueDocumentationElement in GetPPXDataElements(RootElement, "/enumvaluedocumentation"))
                    foreach (XmlNode childNode in enumValueDocumentationElement.ChildNodes)
                        if (childNode is XmlElement && childNode.Name == "EnumValue")
                        {
                            XmlElement enumValueElem = (XmlElement)childNode;
                            XmlElement nameElem = enumValueElem["Name"];
                            XmlElement docElem = enumValueElem["Documentation"];
                            if (nameElem != null && docElem != null)
                                enumValuesDocumentations[nameElem.InnerXml] = ReadPPXFormattedText(docElem);
                        }

                // Struct declarations end in END_STRUCT and take neither an initial value nor a
                // trailing semicolon. Every other declaration is closed with ';', e.g. a base type
                // read as INT with initial value 5 becomes "INT := 5;".
                string stDecl = ReadPPXDataType(baseTypeElement, enumValuesDocumentations, reporter);
                XmlElement initialValueElement = RootElement["initialValue"];
                if (stDecl.TrimEnd().EndsWith("END_STRUCT"))
                {
                    if (initialValueElement != null)
                        reporter.ReportWarning(Properties.Resources.ImportWarning_DataType_InitialValueIgnored);
                }
                else if (initialValueElement != null)
                {
                    stDecl += " := " + ReadPPXValue(initialValueElement, reporter) + ";";
                }
                else
                {
                    stDecl += ";";
                }

                LStringBuilder textBuilder = new LStringBuilder();

                if (RootElement["documentation"] != null)
                {
                    string stDoc = ReadPPXFormattedText(RootElement["documentation"]);
                    stDoc = GetDocumentation(stDoc, false);
                    if (stDoc != null)
                        textBuilder.Append(stDoc);
                }

                string stInherits = string.Empty;
                // The break only leaves the inner loop, so if several inheritance data elements
                // carry an Extends, the last one read supplies the EXTENDS clause.
                foreach (XmlElement inhtinfelem in GetPPXDataElements(RootElement, "/datatypeinheritance"))
                {
                    foreach (XmlNode childNode in inhtinfelem.ChildNodes)
                        if (childNode is XmlElement && childNode.Name == "Extends")
                        { stInherits = " EXTENDS " + childNode.InnerXml; break; }
                }

                // adding attributes from AddData
                IEnumerable<string> attrTexts = GetAttributesFromAddData(RootElement);
                if (attrTexts != null)
                {
                    foreach (string stAttrText in attrTexts)
                        textBuilder.AppendLine(stAttrText);
                }

                // The text is built in this order: documentation, then attributes, then the
                // header. E.g. name MyStruct extending Base gives "TYPE MyStruct EXTENDS Base :",
                // followed by the declaration line and END_TYPE.
                textBuilder.AppendLine("TYPE " + Name + stInherits + " :");
                textBuilder.AppendLine(stDecl);
                textBuilder.AppendLine("END_TYPE");
                stPPXTextInterface = textBuilder.ToString();
            }

            // This is read on both paths, so the build property is applied whether the interface
            // came as plain text or was assembled here.
            IBuildProperty bp = GetBuildProperty(RootElement, true, reporter);

            _3S.ElreVia.DutObject.IDUTObject dut = APEnvironment.CreateDUTObject();
            ((ITextVarDeclObject)dut.Interface).TextDocument.Text = stPPXTextInterface;
            // Customer addData is applied to the DUT before AddObject, so it is already part of
            // the object when it is stored.
            ReadCustomerAddData(RootElement["addData"], dut, PLCopenXMLObjectType.DataType, reporter);
            return AddObject(nProjectHandle, parentObjectGuid, Name, dut, new IObjectProperty[] { bp }, reporter);
        }

        /// <summary>
        /// The factory is looked up once when the type is loaded and is shared by every instance.
        /// </summary>
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(new Guid("{661FEE33-9787-4975-9672-A21A5E4D3FB2}"));
        protected override IObjectFactory ObjectFactory { get { return s_objectFactory; } }
    }
}
