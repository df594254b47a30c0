/*
 * Holds the graphical elements of a body other than variables and blocks: comments, error notes,
 * connectors and continuations, action blocks, vendor elements, labels, jumps and returns. Each
 * one first lets the base class read the common attributes, then reads its own attributes and
 * children from the PLCopen element. A missing required part is reported through the reporter, and
 * reading continues with a default instead of throwing. Each class writes itself back through the
 * base class hooks ElementName, DumpAttributes and DumpContent. A connector and a continuation are
 * paired only by an equal Name, never by local id. Elements that take an input list it through the
 * InputPoints override.
 */
using System.Collections.Generic;
using System.Xml;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>A comment; in LD and FBD it is the comment of the network that follows it.</summary>
    internal class Comment : GraphicalObjectBase
    {
        /// <summary>
        /// Builds a comment from values rather than from XML; the base class gets the shared ids,
        /// size and position.
        /// </summary>
        internal Comment(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, string content)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            Content = content;
        }

        internal Comment(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // A missing content child is reported and Content stays null; DumpContent then writes
            // it as empty formatted text, so a round trip still produces a content element.
            if (element["content"] == null)
                reporter.ReportError(Resources.ImportError_Comment_ContentMissing);
            else
                Content = ReadFormattedText(element["content"]);
        }

        internal string Content { get; }

        protected override string ElementName
        {
            get { return "comment"; }
        }

        protected override void DumpContent(XmlWriter writer)
        {
            DumpFormattedText(writer, "content", Content ?? string.Empty);
        }
    }

    /// <summary>An error note left in a body.</summary>
    internal class Error : GraphicalObjectBase
    {
        internal Error(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // As with Comment, a missing content child leaves Content null, and DumpContent writes
            // it as empty text.
            if (element["content"] == null)
                reporter.ReportError(Resources.ImportError_Error_ContentMissing);
            else
                Content = ReadFormattedText(element["content"]);
        }

        internal string Content { get; }

        protected override string ElementName
        {
            get { return "error"; }
        }

        protected override void DumpContent(XmlWriter writer)
        {
            DumpFormattedText(writer, "content", Content ?? string.Empty);
        }
    }

    /// <summary>The sink of a named connection; its continuation carries the value on elsewhere.</summary>
    internal class Connector : GraphicalObjectBase
    {
        internal Connector(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // A missing name is reported, but reading goes on. GetAttribute then returns an empty
            // string, so Name is never null, and DumpAttributes writes name="" back.
            if (!element.HasAttribute("name"))
                reporter.ReportError(Resources.ImportError_Connector_NameMissing);
            Name = element.GetAttribute("name");
            // DumpContent guards against a null point in, so the input can be absent.
            ConnectionPointIn = ReadPointIn(element, reporter);
        }

        internal string Name { get; }

        internal ConnectionPointIn ConnectionPointIn { get; }

        protected override string ElementName
        {
            get { return "connector"; }
        }

        internal override IEnumerable<ConnectionPointIn> InputPoints
        {
            // This is a one-item array even when ConnectionPointIn is null, so anything walking
            // InputPoints can meet a null entry.
            get { return new[] { ConnectionPointIn }; }
        }

        protected override void DumpAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("name", Name);
        }

        protected override void DumpContent(XmlWriter writer)
        {
            if (ConnectionPointIn != null)
                ConnectionPointIn.Dump(writer);
        }
    }

    /// <summary>The source of a named connection: the value its connector receives.</summary>
    internal class Continuation : GraphicalObjectBase
    {
        internal Continuation(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // Same rule as in Connector: a missing name becomes an empty string after the error is
            // reported.
            if (!element.HasAttribute("name"))
                reporter.ReportError(Resources.ImportError_Continuation_NameMissing);
            Name = element.GetAttribute("name");
            // A continuation has only an output and no InputPoints override, because its value
            // comes through the connector of the same name.
            ConnectionPointOut = ReadPointOut(element, reporter);
        }

        internal string Name { get; }

        internal ConnectionPointOut ConnectionPointOut { get; }

        protected override string ElementName
        {
            get { return "continuation"; }
        }

        protected override void DumpAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("name", Name);
        }

        protected override void DumpContent(XmlWriter writer)
        {
            if (ConnectionPointOut != null)
                ConnectionPointOut.Dump(writer);
        }
    }

    /// <summary>SFC actions attached to a power flow; graphical bodies keep only its input.</summary>
    internal class ActionBlock : GraphicalObjectBase
    {
        internal ActionBlock(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // The message for a malformed negated attribute is passed to ReadBool, which does the
            // reporting.
            Negated = ReadBool(element, "negated", Resources.ImportError_ActionBlock_NegatedMalformed, reporter);
            // Only the input is kept from an action block; its actions are not read.
            ConnectionPointIn = ReadPointIn(element, reporter);
        }

        internal bool Negated { get; }

        internal ConnectionPointIn ConnectionPointIn { get; }

        protected override string ElementName
        {
            get { return "actionBlock"; }
        }

        internal override IEnumerable<ConnectionPointIn> InputPoints
        {
            // As in Connector, a null input still yields a one-item array.
            get { return new[] { ConnectionPointIn }; }
        }

        protected override void DumpContent(XmlWriter writer)
        {
            if (ConnectionPointIn != null)
                ConnectionPointIn.Dump(writer);
        }
    }

    /// <summary>
    /// A tool-specific element; its alternative text stands for it elsewhere. The one whose element
    /// type (addData) is "networktitle" carries the title of the network that follows it.
    /// </summary>
    internal class VendorElement : GraphicalObjectBase
    {
        /// <summary>
        /// This is the key under which addData stores the element type; ElementType looks it up by
        /// this name.
        /// </summary>
        internal const string ElementTypeDataName = "http://www.3s-software.com/plcopenxml/fbdelementtype";

        /// <summary>
        /// An element built from values has no global id, so null is passed to the base class; the
        /// execution order is set separately.
        /// </summary>
        internal VendorElement(string documentation, AddData addData, string alternativeText, ulong localId, decimal height, decimal width, Position position, int executionOrderId, List<BlockVariable> inputVariables, List<BlockVariable> inOutVariables, List<BlockVariable> outputVariables)
            : base(documentation, addData, null, localId, height, width, position)
        {
            AlternativeText = alternativeText;
            ExecutionOrderId = executionOrderId;
        }

        internal VendorElement(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // A missing alternative text is reported and leaves AlternativeText null; DumpContent
            // writes it back as empty text.
            if (element["alternativeText"] == null)
                reporter.ReportError(Resources.ImportError_VendorElement_AlternativeTextMissing);
            else
                AlternativeText = ReadFormattedText(element["alternativeText"]);
        }

        internal string AlternativeText { get; }

        /// <summary>The element type its addData names ("networktitle", ...), or null.</summary>
        internal string ElementType
        {
            get
            {
                // A null AddData, or no entry under ElementTypeDataName, both give null, so
                // callers must test the result. For example, an entry whose text is networktitle
                // gives "networktitle".
                XmlElement type = AddData != null ? AddData[ElementTypeDataName] : null;
                return type != null ? type.InnerText : null;
            }
        }

        protected override string ElementName
        {
            get { return "vendorElement"; }
        }

        protected override void DumpContent(XmlWriter writer)
        {
            DumpFormattedText(writer, "alternativeText", AlternativeText ?? string.Empty);
        }
    }

    /// <summary>A jump target; in LD and FBD the label of the network that follows it.</summary>
    internal class Label : GraphicalObjectBase
    {
        internal Label(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, int executionOrderId, string label)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            ExecutionOrderId = executionOrderId;
            LabelText = label;
        }

        internal Label(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // A missing label attribute is reported, and LabelText then reads as an empty string.
            if (!element.HasAttribute("label"))
                reporter.ReportError(Resources.ImportError_Label_LabelMissing);
            LabelText = element.GetAttribute("label");
        }

        /// <summary>
        /// A label has no input or output; it only marks the place a Jump with the same LabelText
        /// refers to.
        /// </summary>
        internal string LabelText { get; }

        protected override string ElementName
        {
            get { return "label"; }
        }

        protected override void DumpAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("label", LabelText);
        }
    }

    /// <summary>A jump to a label, taken when its input is TRUE.</summary>
    internal class Jump : GraphicalObjectBase
    {
        internal Jump(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, string label, ConnectionPointIn connectionPointIn)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            LabelText = label;
            ConnectionPointIn = connectionPointIn;
        }

        internal Jump(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // The target is matched to a Label by equal text; a missing label attribute is
            // reported and read as empty.
            if (!element.HasAttribute("label"))
                reporter.ReportError(Resources.ImportError_Jump_LabelMissing);
            LabelText = element.GetAttribute("label");
            // The input decides whether the jump is taken, and InputPoints exposes it as the only
            // input.
            ConnectionPointIn = ReadPointIn(element, reporter);
        }

        internal string LabelText { get; }

        internal ConnectionPointIn ConnectionPointIn { get; }

        protected override string ElementName
        {
            get { return "jump"; }
        }

        internal override IEnumerable<ConnectionPointIn> InputPoints
        {
            get { return new[] { ConnectionPointIn }; }
        }

        protected override void DumpAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("label", LabelText);
        }

        protected override void DumpContent(XmlWriter writer)
        {
            if (ConnectionPointIn != null)
                ConnectionPointIn.Dump(writer);
        }
    }

    /// <summary>A return from the POU, taken when its input is TRUE.</summary>
    internal class Return : GraphicalObjectBase
    {
        internal Return(string documentation, AddData addData, string globalId, ulong localId, decimal height, decimal width, Position position, ConnectionPointIn connectionPointIn)
            : base(documentation, addData, globalId, localId, height, width, position)
        {
            ConnectionPointIn = connectionPointIn;
        }

        internal Return(XmlElement element, IPLCopenXMLImportReporter reporter, bool bExecutionOrder)
            : base(element, reporter, bExecutionOrder)
        {
            // A return has no attributes of its own, only the input that triggers it.
            ConnectionPointIn = ReadPointIn(element, reporter);
        }

        internal ConnectionPointIn ConnectionPointIn { get; }

        protected override string ElementName
        {
            get { return "return"; }
        }

        internal override IEnumerable<ConnectionPointIn> InputPoints
        {
            get { return new[] { ConnectionPointIn }; }
        }

        protected override void DumpContent(XmlWriter writer)
        {
            if (ConnectionPointIn != null)
                ConnectionPointIn.Dump(writer);
        }
    }
}
