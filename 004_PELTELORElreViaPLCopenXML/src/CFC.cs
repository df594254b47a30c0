/*
 * Turns a PLCopen XML CFC body into chart elements and connections on an implementation object, in
 * two steps. The constructor reads each child element into a graphical object, reporting a warning
 * for kinds that the chart cannot hold and an error for unknown ones, and keeps reading in both
 * cases. Build then adds one element per object, and afterwards wires each input connection point
 * to the output it references. Local ids become element ids, so that connections can name their
 * ends by id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using _3S.ElreVia.CFCObject;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// A CFC body: its PLCopen elements become chart elements at their positions with their
    /// execution order, and the connections between them connections from output to input pins.
    /// SFC elements and what CFC has no element for are ignored with a warning.
    /// </summary>
    internal class CFC
    {
        private readonly List<GraphicalObjectBase> _objects = new List<GraphicalObjectBase>();

        internal CFC(XmlElement element, IPLCopenXMLImportReporter reporter)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            foreach (XmlNode childNode in element.ChildNodes)
            {
                // Text, whitespace and XML comment nodes between the elements are skipped.
                if (childNode.NodeType != XmlNodeType.Element)
                    continue;
                XmlElement child = (XmlElement)childNode;
                switch (child.Name)
                {
                    case "block": _objects.Add(new Block(child, reporter, true)); break;
                    case "inVariable": _objects.Add(new InVariable(child, reporter, true)); break;
                    case "outVariable": _objects.Add(new OutVariable(child, reporter, true)); break;
                    case "jump": _objects.Add(new Jump(child, reporter, true)); break;
                    case "label": _objects.Add(new Label(child, reporter, true)); break;
                    case "return": _objects.Add(new Return(child, reporter, true)); break;
                    case "comment": _objects.Add(new Comment(child, reporter, true)); break;
                    case "connector": _objects.Add(new Connector(child, reporter, true)); break;
                    case "continuation": _objects.Add(new Continuation(child, reporter, true)); break;
                    // The kinds reported from here on add no object, so any connection that refers
                    // to one of them is later dropped with a warning in Build.
                    case "inOutVariable": reporter.ReportWarning(Resources.ImportWarning_CFC_InOutVariableIgnored); break;
                    case "error": reporter.ReportWarning(Resources.ImportWarning_CFC_ErrorIgnored); break;
                    case "actionBlock": reporter.ReportWarning(Resources.ImportWarning_CFC_ActionBlockIgnored); break;
                    case "vendorElement": reporter.ReportWarning(Resources.ImportWarning_CFC_UnknownVendorElement); break;
                    case "step": reporter.ReportWarning(Resources.ImportWarning_CFC_StepIgnored); break;
                    case "transition": reporter.ReportWarning(Resources.ImportWarning_CFC_TransitionIgnored); break;
                    case "jumpStep": reporter.ReportWarning(Resources.ImportWarning_CFC_JumpStepIgnored); break;
                    case "macroStep": reporter.ReportWarning(Resources.ImportWarning_CFC_MacroStepIgnored); break;
                    case "selectionConvergence":
                    case "simultaneousConvergence": reporter.ReportWarning(Resources.ImportWarning_CFC_ConvergenceIgnored); break;
                    case "selectionDivergence":
                    case "simultaneousDivergence": reporter.ReportWarning(Resources.ImportWarning_CFC_DivergenceIgnored); break;
                    // An unknown element is reported as an error, yet reading goes on with the
                    // next sibling.
                    default: reporter.ReportError(Resources.ImportError_CFC_UnknownElement); break;
                }
            }
        }

        internal void Build(ICFCImplementationObject implObj, IPLCopenXMLImportReporter reporter)
        {
            if (implObj == null)
                throw new ArgumentNullException("implObj");
            // All elements are added before any connection is made, so the source and target ids
            // of every connection already exist.
            foreach (GraphicalObjectBase gob in _objects)
            {
                ICFCElement cfcElement = CreateElement(gob);
                // The local id becomes the element id, and connections refer to elements by that
                // id.
                cfcElement.Id = (int)gob.LocalId;
                cfcElement.ExecutionOrder = gob.ExecutionOrderId;
                if (gob.Position != null)
                    cfcElement.Position = new Point((int)gob.Position.X, (int)gob.Position.Y);
                implObj.Elements.Add(cfcElement);
            }

            // Each input is connected to the output its connections name.
            foreach (GraphicalObjectBase gob in _objects)
            {
                var block = gob as Block;
                // Block inputs are named by formal parameter, in-out variables included, which
                // matches the input pins that CreateElement gives the box. Other objects have
                // unnamed inputs, so their target pin is the empty string.
                List<KeyValuePair<string, ConnectionPointIn>> inputs = block != null
                    ? block.InputVariables.Concat(block.InOutVariables).Select(v => new KeyValuePair<string, ConnectionPointIn>(v.FormalParameter, v.ConnectionPointIn)).ToList()
                    : gob.InputPoints.Select(p => new KeyValuePair<string, ConnectionPointIn>(string.Empty, p)).ToList();
                // Inputs without a connection point are skipped.
                foreach (KeyValuePair<string, ConnectionPointIn> input in inputs.Where(i => i.Value != null))
                {
                    foreach (Connection c in input.Value.Connections)
                    {
                        // A connection whose referenced id belongs to no object that was read,
                        // such as an ignored SFC step, is left out with a warning.
                        if (!_objects.Any(o => o.LocalId == c.RefLocalId))
                        {
                            reporter.ReportWarning(Resources.ImportWarning_CFC_ConnectionNotExists);
                            continue;
                        }
                        ICFCConnection connection = APEnvironment.CreateCFCConnection();
                        connection.SourceId = (int)c.RefLocalId;
                        // The source pin is the output's formal parameter as the connection names
                        // it.
                        connection.SourcePin = c.FormalParameter;
                        connection.TargetId = (int)gob.LocalId;
                        connection.TargetPin = input.Key;
                        implObj.Connections.Add(connection);
                    }
                }
            }
        }

        private static ICFCElement CreateElement(GraphicalObjectBase gob)
        {
            ICFCElement element;
            // A block box gets its input pins for input and in-out variables first, then its
            // output pins, each group in document order.
            if (gob is Block)
            {
                var block = (Block)gob;
                element = APEnvironment.CreateCFCBoxElement();
                // With an instance name the text reads "fb1 : TON"; without one it is just "TON".
                element.Text = string.IsNullOrEmpty(block.InstanceName) ? block.TypeName : block.InstanceName + " : " + block.TypeName;
                foreach (BlockVariable v in block.InputVariables.Concat(block.InOutVariables))
                    element.Pins.Add(Pin(APEnvironment.CreateCFCInputPin(), v.FormalParameter));
                foreach (BlockVariable v in block.OutputVariables)
                    element.Pins.Add(Pin(APEnvironment.CreateCFCOutputPin(), v.FormalParameter));
            }
            else if (gob is InVariable)
            {
                element = APEnvironment.CreateCFCInputElement();
                element.Text = ((InVariable)gob).Expression;
            }
            else if (gob is OutVariable)
            {
                element = APEnvironment.CreateCFCOutputElement();
                element.Text = ((OutVariable)gob).Expression;
            }
            else if (gob is Jump)
            {
                element = APEnvironment.CreateCFCJumpElement();
                element.Text = ((Jump)gob).LabelText;
            }
            else if (gob is Label)
            {
                element = APEnvironment.CreateCFCLabelElement();
                element.Text = ((Label)gob).LabelText;
            }
            else if (gob is Return)
            {
                element = APEnvironment.CreateCFCReturnElement();
            }
            else if (gob is Connector)
            {
                // Connectors become sink connection marks and continuations become source
                // connection marks, each labelled with its name.
                element = APEnvironment.CreateCFCSinkConnectionMark();
                element.Text = ((Connector)gob).Name;
            }
            else if (gob is Continuation)
            {
                element = APEnvironment.CreateCFCSourceConnectionMark();
                element.Text = ((Continuation)gob).Name;
            }
            else
            {
                // Only the constructor fills the list, and Comment is the one kind it reads that
                // the branches above don't test, so this cast holds.
                element = APEnvironment.CreateCFCCommentElement();
                element.Text = ((Comment)gob).Content;
            }
            return element;
        }

        private static ICFCPin Pin(ICFCPin pin, string stName)
        {
            // Sets the name and returns the same pin, so a pin can be created and added in one
            // expression.
            pin.Name = stName;
            return pin;
        }
    }
}
