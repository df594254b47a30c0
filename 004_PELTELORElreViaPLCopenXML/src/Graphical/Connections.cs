/*
 * Models the wiring of a graphical body: where elements sit, and how the input points of one
 * element refer by local id to outputs of others. Each type can be built from values or read from
 * its PLCopen element. Reading reports a missing or malformed part through the reporter and goes
 * on with a default, so one import can list many errors. Dump writes each type back with the same
 * element and attribute names it reads, using the invariant culture so numbers do not depend on
 * the machine's locale. A ConnectionPointIn holds either connections or an expression, and
 * Connections gives enumeration over the list it wraps.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>A position of an element or a relative position of a connection point.</summary>
    internal class Position
    {
        internal Position(decimal x, decimal y)
        {
            X = x;
            Y = y;
        }

        internal decimal X { get; }

        internal decimal Y { get; }

        /// <summary>Reads the x and y attributes; a missing or malformed one is reported and read as 0.</summary>
        internal static Position Read(XmlElement element, IPLCopenXMLImportReporter reporter)
        {
            // A missing position element gives null rather than the origin; the Dump methods below
            // test for that.
            if (element == null)
                return null;
            // x is read before y, so their errors are reported in that order.
            return new Position(
                ReadCoordinate(element, "x", Resources.ImportError_XMissing, Resources.ImportError_XMalformed, reporter),
                ReadCoordinate(element, "y", Resources.ImportError_YMissing, Resources.ImportError_YMalformed, reporter));
        }

        private static decimal ReadCoordinate(XmlElement element, string stName, string stMissing, string stMalformed, IPLCopenXMLImportReporter reporter)
        {
            decimal value;
            // For example, x="12.5" gives 12.5, and x="1e3" gives 1000 because Float allows an
            // exponent. x="12,5" fails under the invariant culture, is reported, and falls through
            // to 0.
            if (!element.HasAttribute(stName))
                reporter.ReportError(stMissing);
            else if (decimal.TryParse(element.GetAttribute(stName), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            else
                reporter.ReportError(stMalformed);
            return 0m;
        }

        internal void Dump(XmlWriter writer, string stElement)
        {
            writer.WriteStartElement(stElement);
            // The invariant culture writes a dot as the decimal separator, which matches what
            // ReadCoordinate parses.
            writer.WriteAttributeString("x", X.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("y", Y.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }

    /// <summary>A connection from a connection point in to the output of the element with refLocalId.</summary>
    internal class Connection
    {
        internal Connection(Position position, AddData addData, string globalId, ulong refLocalId, string formalParameter)
        {
            AddData = addData;
            GlobalId = globalId;
            RefLocalId = refLocalId;
            FormalParameter = formalParameter;
        }

        internal Connection(XmlElement element, IPLCopenXMLImportReporter reporter)
        {
            ulong refLocalId;
            // A missing or malformed refLocalId is reported and leaves RefLocalId at 0; for
            // example, "-1" fails unsigned parsing.
            if (!element.HasAttribute("refLocalId"))
                reporter.ReportError(Resources.ImportError_Connection_RefLocalIdMissing);
            else if (ulong.TryParse(element.GetAttribute("refLocalId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out refLocalId))
                RefLocalId = refLocalId;
            else
                reporter.ReportError(Resources.ImportError_Connection_RefLocalIdMalformed);
            // This is an empty string when the attribute is absent, and Dump then omits it.
            FormalParameter = element.GetAttribute("formalParameter");
            // An AddData is built even when there is no addData child, in which case null is
            // passed.
            AddData = new AddData(element["addData"], reporter);
        }

        internal ulong RefLocalId { get; }

        /// <summary>The output of the referenced element (empty for its only one).</summary>
        internal string FormalParameter { get; }

        internal string GlobalId { get; }

        internal AddData AddData { get; }

        internal void Dump(XmlWriter writer)
        {
            writer.WriteStartElement("connection");
            // refLocalId is always written, including the 0 left by a failed read.
            writer.WriteAttributeString("refLocalId", RefLocalId.ToString(CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(FormalParameter))
                writer.WriteAttributeString("formalParameter", FormalParameter);
            if (AddData != null)
                AddData.Dump(writer);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Wraps the list of connections for enumeration only. It keeps the list it is given without
    /// copying, so later changes to that list show through.
    /// </summary>
    internal class Connections : IEnumerable<Connection>
    {
        private readonly List<Connection> _connections;

        internal Connections(List<Connection> connections)
        {
            _connections = connections;
        }

        public IEnumerator<Connection> GetEnumerator() => _connections.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>An input of an element: the connections that feed it (an OR of them in LD).</summary>
    internal class ConnectionPointIn
    {
        internal ConnectionPointIn(Position relPosition, Connections connections, string expression, AddData addData)
        {
            RelPosition = relPosition;
            // A null argument becomes an empty list, and the XML constructor always builds one, so
            // Connections is never null.
            Connections = connections ?? new Connections(new List<Connection>());
            Expression = expression;
            AddData = addData;
        }

        internal ConnectionPointIn(XmlElement element, IPLCopenXMLImportReporter reporter)
        {
            RelPosition = Position.Read(element["relPosition"], reporter);
            var connections = new List<Connection>();
            // Only direct children are scanned. Every connection element is kept, and if there are
            // several expression elements, the last one wins.
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child is XmlElement && child.Name == "connection")
                    connections.Add(new Connection((XmlElement)child, reporter));
                else if (child is XmlElement && child.Name == "expression")
                    Expression = child.InnerText;
            }
            // An expression next to connections is reported, but both are kept and both are
            // dumped.
            if (Expression != null && connections.Count > 0)
                reporter.ReportError(Resources.ImportError_ConnectionPointIn_ExpressionUnexpected1);
            Connections = new Connections(connections);
            AddData = new AddData(element["addData"], reporter);
        }

        internal Position RelPosition { get; }

        internal Connections Connections { get; }

        internal string Expression { get; }

        internal AddData AddData { get; }

        internal void Dump(XmlWriter writer)
        {
            // The order written is relPosition, connections, expression, then addData.
            writer.WriteStartElement("connectionPointIn");
            if (RelPosition != null)
                RelPosition.Dump(writer, "relPosition");
            foreach (Connection c in Connections)
                c.Dump(writer);
            if (Expression != null)
                writer.WriteElementString("expression", Expression);
            if (AddData != null)
                AddData.Dump(writer);
            writer.WriteEndElement();
        }
    }

    /// <summary>An output of an element.</summary>
    internal class ConnectionPointOut
    {
        internal ConnectionPointOut(Position relPosition, AddData addData, string expression, string formalParameter, string edge, bool negated)
        {
            RelPosition = relPosition;
            AddData = addData;
            Expression = expression;
            FormalParameter = formalParameter;
            Edge = edge;
            Negated = negated;
        }

        internal ConnectionPointOut(XmlElement element, IPLCopenXMLImportReporter reporter)
        {
            // Edge and Negated stay at their defaults when the point is read from XML.
            RelPosition = Position.Read(element["relPosition"], reporter);
            if (element["expression"] != null)
                Expression = element["expression"].InnerText;
            // This is an empty string when absent, and Dump then leaves the attribute out.
            FormalParameter = element.GetAttribute("formalParameter");
            AddData = new AddData(element["addData"], reporter);
        }

        internal Position RelPosition { get; }

        internal AddData AddData { get; }

        internal string Expression { get; }

        internal string FormalParameter { get; }

        internal string Edge { get; }

        internal bool Negated { get; }

        internal void Dump(XmlWriter writer)
        {
            writer.WriteStartElement("connectionPointOut");
            // The attribute has to be written before any child element, because XmlWriter allows
            // no attributes after content has started.
            if (!string.IsNullOrEmpty(FormalParameter))
                writer.WriteAttributeString("formalParameter", FormalParameter);
            if (RelPosition != null)
                RelPosition.Dump(writer, "relPosition");
            if (Expression != null)
                writer.WriteElementString("expression", Expression);
            if (AddData != null)
                AddData.Dump(writer);
            writer.WriteEndElement();
        }
    }
}
