/*
 * Models the ladder diagram elements: the two power rails that bound the rungs, contacts that read
 * a variable and coils that write one. Each follows the base pattern: import constructors read and
 * report, export constructors take values, and the overrides supply the XML. Rails keep any number
 * of points from repeated children, while a contact or coil has one in point and one out point.
 * InputPoints exposes the in points, so GetInputConnections and IsTerminal can trace a rung
 * backwards from the right rail. The edge and storage modifiers are limited to fixed choice lists
 * whose first entry, "none", is the default and is never written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>The left power rail of an LD body, where every rung starts.</summary>
    internal class LeftPowerRail : GraphicalObjectBase
    {
        /// <summary>
        /// Holds the output points in document order. The rail has no input points, because it
        /// keeps the base InputPoints.
        /// </summary>
        private readonly List<ConnectionPointOut> _outputs = new List<ConnectionPointOut>();

        /// <summary>
        /// Sets ExecutionOrderId after the base constructor, which has no parameter for it. The
        /// rail starts with exactly one output point.
        /// </summary>
        internal LeftPowerRail(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, int executionOrderId, string formalParameter, ConnectionPointOut connectionPointOut)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            ExecutionOrderId = executionOrderId;
            _outputs.Add(connectionPointOut);
        }

        internal LeftPowerRail(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // Every connectionPointOut child is kept in order. A rail without any ends up with an
            // empty list.
            foreach (XmlNode child in element.ChildNodes)
                if (child is XmlElement && child.Name == "connectionPointOut")
                    _outputs.Add(new ConnectionPointOut((XmlElement)child, reporter));
        }

        protected override string ElementName
        {
            get { return "leftPowerRail"; }
        }

        protected override void DumpContent(XmlWriter writer)
        {
            // Points are written in the order they were read, so an imported rail is written back
            // with the same points in the same sequence.
            foreach (ConnectionPointOut output in _outputs)
                output.Dump(writer);
        }
    }

    /// <summary>The right power rail of an LD body, where the rungs end.</summary>
    internal class RightPowerRail : GraphicalObjectBase
    {
        private readonly List<ConnectionPointIn> _inputs = new List<ConnectionPointIn>();

        internal RightPowerRail(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, ConnectionPointIn connectionPointIn)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            _inputs.Add(connectionPointIn);
        }

        internal RightPowerRail(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            foreach (XmlNode child in element.ChildNodes)
                if (child is XmlElement && child.Name == "connectionPointIn")
                    _inputs.Add(new ConnectionPointIn((XmlElement)child, reporter));
        }

        protected override string ElementName
        {
            get { return "rightPowerRail"; }
        }

        internal override IEnumerable<ConnectionPointIn> InputPoints
        {
            // Returns the list itself, so every rung ending at the rail counts as feeding it.
            get { return _inputs; }
        }

        protected override void DumpContent(XmlWriter writer)
        {
            foreach (ConnectionPointIn input in _inputs)
                input.Dump(writer);
        }
    }

    /// <summary>A contact: passes power when its variable is TRUE (FALSE when negated, on an edge when given).</summary>
    internal class Contact : GraphicalObjectBase
    {
        internal Contact(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, string variable, bool negated, string edge, ConnectionPointIn connectionPointIn, ConnectionPointOut connectionPointOut)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            Variable = variable;
            Negated = negated;
            Edge = edge;
            ConnectionPointIn = connectionPointIn;
            ConnectionPointOut = connectionPointOut;
        }

        internal Contact(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // A missing variable is reported and leaves Variable null.
            if (element["variable"] == null)
                reporter.ReportError(Resources.ImportError_LD_ContactlVariable_Missing);
            else
                Variable = element["variable"].InnerText;
            Negated = ReadBool(element, "negated", Resources.ImportError_Variable_NegatedMalformed, reporter);
            // Edge is one of "none", "rising" or "falling". An absent or invalid value gives
            // "none".
            Edge = ReadChoice(element, "edge", Resources.ImportError_PPXEdgeModifierMalformed, reporter, "none", "rising", "falling");
            ConnectionPointIn = ReadPointIn(element, reporter);
            ConnectionPointOut = ReadPointOut(element, reporter);
        }

        internal string Variable { get; }

        internal bool Negated { get; }

        internal string Edge { get; }

        internal ConnectionPointIn ConnectionPointIn { get; }

        internal ConnectionPointOut ConnectionPointOut { get; }

        protected override string ElementName
        {
            get { return "contact"; }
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
            // Both "none" and an empty or null edge are omitted, so a contact built for export
            // with no edge writes no edge attribute.
            if (!string.IsNullOrEmpty(Edge) && Edge != "none")
                writer.WriteAttributeString("edge", Edge);
        }

        protected override void DumpContent(XmlWriter writer)
        {
            if (ConnectionPointIn != null)
                ConnectionPointIn.Dump(writer);
            if (ConnectionPointOut != null)
                ConnectionPointOut.Dump(writer);
            writer.WriteElementString("variable", Variable);
        }
    }

    /// <summary>A coil: writes the power it receives to its variable (negated, set or reset when given).</summary>
    internal class Coil : GraphicalObjectBase
    {
        internal Coil(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, string variable, bool negated, string storage, ConnectionPointIn connectionPointIn, ConnectionPointOut connectionPointOut)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            Variable = variable;
            Negated = negated;
            Storage = storage;
            ConnectionPointIn = connectionPointIn;
            ConnectionPointOut = connectionPointOut;
        }

        internal Coil(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            if (element["variable"] == null)
                reporter.ReportError(Resources.ImportError_LD_CoilVariable_Missing);
            else
                Variable = element["variable"].InnerText;
            Negated = ReadBool(element, "negated", Resources.ImportError_Variable_NegatedMalformed, reporter);
            // Storage is one of "none", "set" or "reset". An absent or invalid value gives "none".
            Storage = ReadChoice(element, "storage", Resources.ImportError_PPXStorageModifierMalformed, reporter, "none", "set", "reset");
            ConnectionPointIn = ReadPointIn(element, reporter);
            ConnectionPointOut = ReadPointOut(element, reporter);
        }

        internal string Variable { get; }

        internal bool Negated { get; }

        internal string Storage { get; }

        internal ConnectionPointIn ConnectionPointIn { get; }

        internal ConnectionPointOut ConnectionPointOut { get; }

        protected override string ElementName
        {
            get { return "coil"; }
        }

        internal override IEnumerable<ConnectionPointIn> InputPoints
        {
            get { return new[] { ConnectionPointIn }; }
        }

        protected override void DumpAttributes(XmlWriter writer)
        {
            if (Negated)
                writer.WriteAttributeString("negated", "true");
            // Both "none" and an empty or null storage are omitted, which matches the default the
            // import assumes.
            if (!string.IsNullOrEmpty(Storage) && Storage != "none")
                writer.WriteAttributeString("storage", Storage);
        }

        protected override void DumpContent(XmlWriter writer)
        {
            if (ConnectionPointIn != null)
                ConnectionPointIn.Dump(writer);
            // A coil may also carry an out point, so further elements can be wired after it.
            if (ConnectionPointOut != null)
                ConnectionPointOut.Dump(writer);
            writer.WriteElementString("variable", Variable);
        }
    }
}
