/*
 * Models the FBD elements of a graphical body: blocks with their formal parameters, and input,
 * output and in-out variables. Each class can be built from values on export or from a PLCopen XML
 * element on import, and can write itself back as XML. Import constructors report every missing or
 * malformed part to the reporter and carry on with default values, so one bad element does not
 * stop the import. Writing goes through GraphicalObjectBase.Dump, which writes the shared
 * attributes and then calls each class's ElementName, DumpAttributes and DumpContent. InputPoints
 * lists the in-points that GetInputConnections and IsTerminal follow backwards through the wiring.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>A formal parameter of a block with the connection point wired to it.</summary>
    internal class BlockVariable
    {
        /// <summary>
        /// Export constructor. Either connection point may be null, and Dump then leaves that child
        /// out.
        /// </summary>
        internal BlockVariable(string formalParameter, bool negated, ConnectionPointIn connectionPointIn, ConnectionPointOut connectionPointOut)
        {
            FormalParameter = formalParameter;
            Negated = negated;
            ConnectionPointIn = connectionPointIn;
            ConnectionPointOut = connectionPointOut;
        }

        /// <summary>
        /// Reads one variable child of a block's variable list. A missing formalParameter is
        /// reported but reading goes on, and GetAttribute then yields an empty string.
        /// </summary>
        internal BlockVariable(XmlElement element, IPLCopenXMLImportReporter reporter)
        {
            if (!element.HasAttribute("formalParameter"))
                reporter.ReportError(Resources.ImportError_Variable_FormalParameterMissing);
            FormalParameter = element.GetAttribute("formalParameter");
            try
            {
                // An absent attribute gives false without any parsing. XmlConvert.ToBoolean
                // accepts the xs:boolean forms: "1" gives true, "0" gives false, and "yes" throws
                // FormatException.
                Negated = element.HasAttribute("negated") && XmlConvert.ToBoolean(element.GetAttribute("negated"));
            }
            catch (System.FormatException)
            {
                // After a malformed value, Negated keeps its default of false.
                reporter.ReportError(Resources.ImportError_Variable_NegatedMalformed);
            }
            // Each point is optional and stays null when its child is absent. Block.InputPoints
            // passes such nulls on, and GetInputConnections filters them out.
            if (element["connectionPointIn"] != null)
                ConnectionPointIn = new ConnectionPointIn(element["connectionPointIn"], reporter);
            if (element["connectionPointOut"] != null)
                ConnectionPointOut = new ConnectionPointOut(element["connectionPointOut"], reporter);
        }

        internal string FormalParameter { get; }

        internal bool Negated { get; }

        internal ConnectionPointIn ConnectionPointIn { get; }

        internal ConnectionPointOut ConnectionPointOut { get; }

        internal void Dump(XmlWriter writer)
        {
            // Attributes are written before the child points because XmlWriter cannot add an
            // attribute once child content has started.
            writer.WriteStartElement("variable");
            writer.WriteAttributeString("formalParameter", FormalParameter);
            // Only a true negation is written. False therefore round-trips as an absent attribute,
            // which the import reads back as false.
            if (Negated)
                writer.WriteAttributeString("negated", "true");
            if (ConnectionPointIn != null)
                ConnectionPointIn.Dump(writer);
            if (ConnectionPointOut != null)
                ConnectionPointOut.Dump(writer);
            writer.WriteEndElement();
        }
    }

    /// <summary>A call of an operator, function or function block instance.</summary>
    internal class Block : GraphicalObjectBase
    {
        /// <summary>
        /// InOutVariables always starts as an empty list here. Dump still writes it as an empty
        /// inOutVariables element.
        /// </summary>
        internal Block(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, string typeName, string instanceName, List<BlockVariable> inputVariables, List<BlockVariable> outputVariables)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            TypeName = typeName;
            InstanceName = instanceName;
            InputVariables = inputVariables;
            InOutVariables = new List<BlockVariable>();
            OutputVariables = outputVariables;
        }

        /// <summary>
        /// Each of the three variable lists is required. A missing list is reported and read as
        /// empty, so none of the lists is ever null.
        /// </summary>
        internal Block(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            if (!element.HasAttribute("typeName"))
                reporter.ReportError(Resources.ImportError_Block_TypeNameMissing);
            TypeName = element.GetAttribute("typeName");
            // InstanceName is empty when the attribute is absent, and DumpAttributes then leaves
            // it out on export.
            InstanceName = element.GetAttribute("instanceName");
            InputVariables = ReadVariables(element["inputVariables"], Resources.ImportError_Block_InputVariablesMissing, reporter);
            InOutVariables = ReadVariables(element["inOutVariables"], Resources.ImportError_Block_InOutVariablesMissing, reporter);
            OutputVariables = ReadVariables(element["outputVariables"], Resources.ImportError_Block_OutputVariablesMissing, reporter);
        }

        /// <summary>
        /// Collects the variable children in document order. The element and name check skips
        /// comments, whitespace text and other elements. Each variable reports its own errors
        /// through BlockVariable's import constructor.
        /// </summary>
        private static List<BlockVariable> ReadVariables(XmlElement listElement, string stMissing, IPLCopenXMLImportReporter reporter)
        {
            var variables = new List<BlockVariable>();
            if (listElement == null)
            {
                // Returning an empty list instead of null lets InputPoints' Concat and
                // DumpVariables run without null checks.
                reporter.ReportError(stMissing);
                return variables;
            }
            foreach (XmlNode child in listElement.ChildNodes)
                if (child is XmlElement && child.Name == "variable")
                    variables.Add(new BlockVariable((XmlElement)child, reporter));
            return variables;
        }

        internal string TypeName { get; }

        internal string InstanceName { get; }

        internal List<BlockVariable> InputVariables { get; }

        internal List<BlockVariable> InOutVariables { get; }

        internal List<BlockVariable> OutputVariables { get; }

        protected override string ElementName
        {
            get { return "block"; }
        }

        internal override IEnumerable<ConnectionPointIn> InputPoints
        {
            // Yields inputs first and then in-outs, one entry per variable; outputs are not
            // inputs. For example, two inputs and one in-out give three entries, and a variable
            // without connectionPointIn contributes a null that GetInputConnections skips.
            get { return InputVariables.Concat(InOutVariables).Select(v => v.ConnectionPointIn); }
        }

        protected override void DumpAttributes(XmlWriter writer)
        {
            // typeName is always written, even when it is empty after a reported import error.
            writer.WriteAttributeString("typeName", TypeName);
            if (!string.IsNullOrEmpty(InstanceName))
                writer.WriteAttributeString("instanceName", InstanceName);
        }

        /// <summary>
        /// All three lists are always written, in the order input, in-out, output, even when a list
        /// is empty.
        /// </summary>
        protected override void DumpContent(XmlWriter writer)
        {
            DumpVariables(writer, "inputVariables", InputVariables);
            DumpVariables(writer, "inOutVariables", InOutVariables);
            DumpVariables(writer, "outputVariables", OutputVariables);
        }

        private static void DumpVariables(XmlWriter writer, string stElement, List<BlockVariable> variables)
        {
            writer.WriteStartElement(stElement);
            foreach (BlockVariable v in variables)
                v.Dump(writer);
            writer.WriteEndElement();
        }
    }

    /// <summary>A variable or literal read into the body.</summary>
    internal class InVariable : GraphicalObjectBase
    {
        internal InVariable(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, string expression, bool negated, ConnectionPointOut connectionPointOut)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            Expression = expression;
            Negated = negated;
            ConnectionPointOut = connectionPointOut;
        }

        internal InVariable(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // A missing expression is reported and leaves Expression null.
            if (element["expression"] == null)
                reporter.ReportError(Resources.ImportError_InVariable_ExpressionMissing);
            else
                Expression = element["expression"].InnerText;
            // ReadBool gives false when the attribute is absent, and reports a malformed value
            // before also giving false.
            Negated = ReadBool(element, "negated", Resources.ImportError_InVariable_NegatedMalformed, reporter);
            // An InVariable has only an out point. It keeps the base InputPoints, which is empty,
            // so no connection ever feeds it.
            ConnectionPointOut = ReadPointOut(element, reporter);
        }

        internal string Expression { get; }

        internal bool Negated { get; }

        internal ConnectionPointOut ConnectionPointOut { get; }

        protected override string ElementName
        {
            get { return "inVariable"; }
        }

        protected override void DumpAttributes(XmlWriter writer)
        {
            if (Negated)
                writer.WriteAttributeString("negated", "true");
        }

        protected override void DumpContent(XmlWriter writer)
        {
            // The out point is written before the expression element.
            if (ConnectionPointOut != null)
                ConnectionPointOut.Dump(writer);
            writer.WriteElementString("expression", Expression);
        }
    }

    /// <summary>A variable the body writes.</summary>
    internal class OutVariable : GraphicalObjectBase
    {
        internal OutVariable(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, string expression, bool negated, ConnectionPointIn connectionPointIn)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            Expression = expression;
            Negated = negated;
            ConnectionPointIn = connectionPointIn;
        }

        internal OutVariable(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // A missing expression is reported and leaves Expression null.
            if (element["expression"] == null)
                reporter.ReportError(Resources.ImportError_OutVariable_ExpressionMissing);
            else
                Expression = element["expression"].InnerText;
            Negated = ReadBool(element, "negated", Resources.ImportError_OutVariable_NegatedMalformed, reporter);
            // An absent connectionPointIn yields null without an error.
            ConnectionPointIn = ReadPointIn(element, reporter);
        }

        internal string Expression { get; }

        internal bool Negated { get; }

        internal ConnectionPointIn ConnectionPointIn { get; }

        protected override string ElementName
        {
            get { return "outVariable"; }
        }

        internal override IEnumerable<ConnectionPointIn> InputPoints
        {
            // Holds the single in point, which may be null. GetInputConnections drops it in that
            // case.
            get { return new[] { ConnectionPointIn }; }
        }

        protected override void DumpAttributes(XmlWriter writer)
        {
            if (Negated)
                writer.WriteAttributeString("negated", "true");
        }

        protected override void DumpContent(XmlWriter writer)
        {
            if (ConnectionPointIn != null)
                ConnectionPointIn.Dump(writer);
            writer.WriteElementString("expression", Expression);
        }
    }

    /// <summary>A variable both read and written (an in-out parameter's actual).</summary>
    internal class InOutVariable : GraphicalObjectBase
    {
        /// <summary>
        /// Import only, since there is no value constructor. Negations for the read side and the
        /// write side are read from separate attributes.
        /// </summary>
        internal InOutVariable(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            if (element["expression"] == null)
                reporter.ReportError(Resources.ImportError_InOutVariable_ExpressionMissing);
            else
                Expression = element["expression"].InnerText;
            NegatedIn = ReadBool(element, "negatedIn", Resources.ImportError_InOutVariable_NegatedInMalformed, reporter);
            NegatedOut = ReadBool(element, "negatedOut", Resources.ImportError_InOutVariable_NegatedOutMalformed, reporter);
            ConnectionPointIn = ReadPointIn(element, reporter);
            ConnectionPointOut = ReadPointOut(element, reporter);
        }

        internal string Expression { get; }

        internal bool NegatedIn { get; }

        internal bool NegatedOut { get; }

        internal ConnectionPointIn ConnectionPointIn { get; }

        internal ConnectionPointOut ConnectionPointOut { get; }

        protected override string ElementName
        {
            get { return "inOutVariable"; }
        }

        internal override IEnumerable<ConnectionPointIn> InputPoints
        {
            // Only the in point feeds the element. Other elements reach its out point by referring
            // to this LocalId.
            get { return new[] { ConnectionPointIn }; }
        }

        protected override void DumpContent(XmlWriter writer)
        {
            if (ConnectionPointIn != null)
                ConnectionPointIn.Dump(writer);
            if (ConnectionPointOut != null)
                ConnectionPointOut.Dump(writer);
            writer.WriteElementString("expression", Expression);
        }
    }
}
