/*
 * Base for every graphical body element. It holds the shared ids, size, position, execution order
 * and documentation, reads them on import and writes them on export. Its Dump is a template that
 * calls the subclass's ElementName, DumpAttributes and DumpContent in a fixed order. Subclasses
 * expose their in-points through InputPoints; GetInputConnections flattens these into connections,
 * and IsTerminal scans a language's objects for a connection whose RefLocalId equals this LocalId.
 * The static Read helpers share one policy: an absent value gives a default, and a malformed one
 * is reported and also gives the default.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// An element of a graphical PLCopen body (FBD, LD, CFC): its local id, size, position,
    /// execution order, documentation and addData, and the connection points through which it is
    /// wired to the others.
    /// </summary>
    internal abstract class GraphicalObjectBase
    {
        /// <summary>Export: an element built from the project's body.</summary>
        protected GraphicalObjectBase(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position)
        {
            Documentation = documentation;
            AddData = addData;
            GlobalId = globalId;
            LocalId = localId;
            Height = height;
            Width = width;
            Position = position;
        }

        /// <summary>
        /// Import: reads the common attributes and children. A missing or malformed attribute is
        /// reported and read as 0. With bExecutionOrder the CFC execution order id is read too.
        /// </summary>
        protected GraphicalObjectBase(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
        {
            ulong localId;
            // LocalId stays 0 when the attribute is missing or malformed. NumberStyles.Integer
            // allows whitespace and a sign, but "-1" still fails for ulong and is reported.
            if (!element.HasAttribute("localId"))
                reporter.ReportError(Resources.ImportError_LocalIdMissing);
            else if (ulong.TryParse(element.GetAttribute("localId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out localId))
                LocalId = localId;
            else
                reporter.ReportError(Resources.ImportError_LocalIdMalformed);

            // An absent size is read as 0 without a report, and Dump omits a size of 0, so absence
            // round-trips. NumberStyles.Float accepts exponents, so "1.5e1" reads as 15.
            Height = ReadDecimal(element, "height", Resources.ImportError_HeightMalformed, reporter);
            Width = ReadDecimal(element, "width", Resources.ImportError_WidthMalformed, reporter);
            // Null rather than empty marks the absence of a global id.
            GlobalId = element.HasAttribute("globalId") ? element.GetAttribute("globalId") : null;

            int executionOrderId;
            // The execution order is read only when bExecutionOrder is set. Otherwise it stays 0
            // even if the attribute is present, and Dump writes nothing for 0.
            if (bExecutionOrder && element.HasAttribute("executionOrderId"))
            {
                if (int.TryParse(element.GetAttribute("executionOrderId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out executionOrderId))
                    ExecutionOrderId = executionOrderId;
                else
                    reporter.ReportError(Resources.ImportError_ExecutionOrderIdMalformed);
            }

            // A missing position is reported and leaves Position null. Dump then writes (0, 0).
            if (element["position"] != null)
                Position = Position.Read(element["position"], reporter);
            else
                reporter.ReportError(Resources.ImportError_PositionMissing);

            if (element["documentation"] != null)
                Documentation = ReadFormattedText(element["documentation"]);
            // An AddData is constructed even when there is no addData child, in which case the
            // indexer passes null.
            AddData = new AddData(element["addData"], reporter);
        }

        internal ulong LocalId { get; }

        internal decimal Height { get; }

        internal decimal Width { get; }

        internal string GlobalId { get; }

        /// <summary>
        /// The setter exists because LeftPowerRail's export constructor assigns the value after the
        /// base constructor has run.
        /// </summary>
        internal int ExecutionOrderId { get; set; }

        internal Position Position { get; }

        internal string Documentation { get; }

        internal AddData AddData { get; }

        /// <summary>The PLCopen element name ("contact", "block", ...).</summary>
        protected abstract string ElementName { get; }

        /// <summary>The inputs of the element, in order.</summary>
        internal virtual IEnumerable<ConnectionPointIn> InputPoints
        {
            get { return Enumerable.Empty<ConnectionPointIn>(); }
        }

        /// <summary>All connections that feed the element, input by input.</summary>
        internal IEnumerable<Connection> GetInputConnections()
        {
            // Nulls are removed because subclasses return their optional points as they are.
            // Connections come out input by input; for example, one input with two connections
            // yields two.
            return InputPoints.Where(p => p != null).SelectMany(p => p.Connections);
        }

        /// <summary>True when no element of the body is wired to this one's output.</summary>
        internal virtual bool IsTerminal(IGraphicalLanguage language)
        {
            // For every other object, all of its input connections are checked against this
            // LocalId, so the cost grows with the number of objects times the connections. The o
            // != this test keeps an element wired back to itself terminal.
            return !language.Objects.Any(o => o != this && o.GetInputConnections().Any(c => c.RefLocalId == LocalId));
        }

        internal void Dump(XmlWriter writer)
        {
            // The common attributes and then the subclass attributes are written before any child
            // element, because XmlWriter accepts no attributes after child content.
            writer.WriteStartElement(ElementName);
            writer.WriteAttributeString("localId", LocalId.ToString(CultureInfo.InvariantCulture));
            if (Height != 0m)
                writer.WriteAttributeString("height", Height.ToString(CultureInfo.InvariantCulture));
            if (Width != 0m)
                writer.WriteAttributeString("width", Width.ToString(CultureInfo.InvariantCulture));
            if (ExecutionOrderId != 0)
                writer.WriteAttributeString("executionOrderId", ExecutionOrderId.ToString(CultureInfo.InvariantCulture));
            DumpAttributes(writer);
            (Position ?? new Position(0m, 0m)).Dump(writer, "position");
            DumpContent(writer);
            if (AddData != null)
                AddData.Dump(writer);
            if (!string.IsNullOrEmpty(Documentation))
                DumpFormattedText(writer, "documentation", Documentation);
            writer.WriteEndElement();
        }

        protected virtual void DumpAttributes(XmlWriter writer)
        {
        }

        protected virtual void DumpContent(XmlWriter writer)
        {
        }

        /// <summary>The text of the first xhtml child (line breaks kept).</summary>
        protected static string ReadFormattedText(XmlElement element)
        {
            // The first child element wins, which is the xhtml wrapper that DumpFormattedText
            // writes. With no child element, for example plain text, the whole inner text is
            // taken.
            foreach (XmlNode child in element.ChildNodes)
                if (child is XmlElement)
                    return child.InnerText;
            return element.InnerText;
        }

        protected static void DumpFormattedText(XmlWriter writer, string stElement, string stText)
        {
            writer.WriteStartElement(stElement);
            // The text goes inside an xhtml element in the XHTML namespace, which
            // ReadFormattedText reads back as the first child element.
            writer.WriteStartElement("xhtml", "http://www.w3.org/1999/xhtml");
            writer.WriteString(stText);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        protected static decimal ReadDecimal(XmlElement element, string stName, string stMalformed, IPLCopenXMLImportReporter reporter)
        {
            decimal value = 0m;
            // Value is 0 when the attribute is absent. TryParse also sets it to 0 on failure, so a
            // malformed value gives 0 plus a report.
            if (element.HasAttribute(stName) && !decimal.TryParse(element.GetAttribute(stName), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                reporter.ReportError(stMalformed);
            return value;
        }

        /// <summary>An xs:boolean attribute; absent gives false, malformed is reported.</summary>
        protected static bool ReadBool(XmlElement element, string stName, string stMalformed, IPLCopenXMLImportReporter reporter)
        {
            if (!element.HasAttribute(stName))
                return false;
            try
            {
                return XmlConvert.ToBoolean(element.GetAttribute(stName));
            }
            catch (System.FormatException)
            {
                reporter.ReportError(stMalformed);
                return false;
            }
        }

        /// <summary>An attribute with one of the allowed values; absent gives the first, another one is reported.</summary>
        protected static string ReadChoice(XmlElement element, string stName, string stMalformed, IPLCopenXMLImportReporter reporter, params string[] allowed)
        {
            // allowed[0] is the default for both absent and invalid values. Array.IndexOf compares
            // case-sensitively, so "Rising" is reported and yields the first choice.
            if (!element.HasAttribute(stName))
                return allowed[0];
            string value = element.GetAttribute(stName);
            if (System.Array.IndexOf(allowed, value) < 0)
            {
                reporter.ReportError(stMalformed);
                return allowed[0];
            }
            return value;
        }

        protected static ConnectionPointIn ReadPointIn(XmlElement element, IPLCopenXMLImportReporter reporter)
        {
            // An absent child yields null without any report.
            return element["connectionPointIn"] != null ? new ConnectionPointIn(element["connectionPointIn"], reporter) : null;
        }

        protected static ConnectionPointOut ReadPointOut(XmlElement element, IPLCopenXMLImportReporter reporter)
        {
            return element["connectionPointOut"] != null ? new ConnectionPointOut(element["connectionPointOut"], reporter) : null;
        }
    }
}
