/*
 * Reads the elements of an SFC body into a list of nodes in the constructor. Each node records its
 * localId and the localIds it is connected from. Build then walks depth-first from the initial
 * step, going from a node to every node that lists that node's localId as a predecessor. It adds
 * steps, transitions and jumps to the implementation in the order they are visited. Branch nodes
 * are walked through but add nothing, and action blocks connected to a step become that step's
 * actions. The constructor must run before Build, and every node the walk never reaches gets one
 * warning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using _3S.ElreVia.SFCObject;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// An SFC body: the chart is followed from its initial step through the connections, and its
    /// steps (with the actions of their action blocks), transitions and jumps are added in that
    /// order; branches are followed one after the other. What no path reaches is left out with a
    /// warning, and elements of the other graphical languages are ignored with one.
    /// </summary>
    internal class SFC
    {
        /// <summary>
        /// The document order of this list matters: it decides the start step when several qualify,
        /// and the order in which successors are followed.
        /// </summary>
        private readonly List<Node> _nodes = new List<Node>();

        internal SFC(XmlElement element, IPLCopenXMLImportReporter reporter)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            foreach (XmlNode childNode in element.ChildNodes)
            {
                // Text, whitespace and XML comment nodes are skipped; only elements are read.
                if (childNode.NodeType != XmlNodeType.Element)
                    continue;
                XmlElement child = (XmlElement)childNode;
                switch (child.Name)
                {
                    case "step":
                    case "macroStep":
                        // A missing name is only reported. The step is still added, with an empty
                        // name, because GetAttribute returns an empty string for a missing
                        // attribute. Macro steps become ordinary steps.
                        if (!child.HasAttribute("name"))
                            reporter.ReportError(child.Name == "step" ? Resources.ImportError_StepNameMissing : Resources.ImportError_MacroStepNameMissing);
                        var step = new Node(child, "Step", reporter) { Name = child.GetAttribute("name") };
                        try
                        {
                            // XmlConvert.ToBoolean accepts only "true", "false", "1" and "0",
                            // trimmed of surrounding whitespace. Any other value throws, is
                            // reported as an error, and leaves the step non-initial.
                            step.Initial = child.HasAttribute("initialStep") && XmlConvert.ToBoolean(child.GetAttribute("initialStep"));
                        }
                        catch (FormatException)
                        {
                            reporter.ReportError(Resources.ImportError_Step_InitialStepMalformed);
                        }
                        _nodes.Add(step);
                        break;
                    case "transition":
                        _nodes.Add(new Node(child, "Transition", reporter) { Text = ReadCondition(child["condition"]) });
                        break;
                    case "jumpStep":
                        if (!child.HasAttribute("targetName"))
                            reporter.ReportError(Resources.ImportError_Jump_TargetNameMissing);
                        // A missing targetName is reported, and the jump is still added with an
                        // empty target.
                        _nodes.Add(new Node(child, "Jump", reporter) { Text = child.GetAttribute("targetName") });
                        break;
                    case "selectionDivergence":
                    case "selectionConvergence":
                    case "simultaneousDivergence":
                    case "simultaneousConvergence":
                        // All four kinds collapse into one Branch kind, so the difference between
                        // selection and simultaneous branches is not kept.
                        _nodes.Add(new Node(child, "Branch", reporter));
                        break;
                    case "actionBlock":
                        var actions = new Node(child, "Actions", reporter);
                        foreach (XmlNode action in child.ChildNodes)
                        {
                            if (action is XmlElement && action.Name == "action")
                            {
                                XmlElement reference = ((XmlElement)action)["reference"];
                                // Each action becomes "qualifier name". A qualifier P with
                                // reference Init gives "P Init". With no qualifier and no
                                // reference the result is "N " with a trailing space.
                                string stName = reference != null ? reference.GetAttribute("name") : string.Empty;
                                string stQualifier = ((XmlElement)action).HasAttribute("qualifier") ? ((XmlElement)action).GetAttribute("qualifier") : "N";
                                actions.Actions.Add(stQualifier + " " + stName);
                            }
                        }
                        _nodes.Add(actions);
                        break;
                    case "comment":
                        // Comment elements are dropped without any message.
                        break;
                    case "block": reporter.ReportWarning(Resources.ImportWarning_SFC_BlockIgnored); break;
                    case "coil": reporter.ReportWarning(Resources.ImportWarning_SFC_CoilIgnored); break;
                    case "contact": reporter.ReportWarning(Resources.ImportWarning_SFC_ContactIgnored); break;
                    case "inOutVariable": reporter.ReportWarning(Resources.ImportWarning_SFC_InOutVariableIgnored); break;
                    case "jump": reporter.ReportWarning(Resources.ImportWarning_SFC_JumpIgnored); break;
                    case "label": reporter.ReportWarning(Resources.ImportWarning_SFC_LabelIgnored); break;
                    case "leftPowerRail": reporter.ReportWarning(Resources.ImportWarning_SFC_LeftPowerRailIgnored); break;
                    case "outVariable": reporter.ReportWarning(Resources.ImportWarning_SFC_OutVariableIgnored); break;
                    case "return": reporter.ReportWarning(Resources.ImportWarning_SFC_ReturnIgnored); break;
                    case "rightPowerRail": reporter.ReportWarning(Resources.ImportWarning_SFC_RightPowerRailIgnored); break;
                    case "vendorElement": reporter.ReportWarning(Resources.ImportWarning_SFC_VendorElementIgnored); break;
                    // An unknown element is reported as an error, but the loop goes on with the
                    // next element.
                    default: reporter.ReportError(Resources.ImportError_SFC_ElementNotImported); break;
                }
            }
        }

        /// <summary>An inline ST condition, or the name of the transition object it refers to.</summary>
        private static string ReadCondition(XmlElement condition)
        {
            // A referenced transition's name wins over inline text. Inline ST text is trimmed.
            // Without a reference or ST, the trimmed InnerText of the whole condition is used. A
            // missing condition gives an empty string.
            if (condition == null)
                return string.Empty;
            if (condition["reference"] != null)
                return condition["reference"].GetAttribute("name");
            XmlElement inline = condition["inline"];
            XmlElement st = inline != null ? inline["ST"] : null;
            return st != null ? st.InnerText.Trim() : condition.InnerText.Trim();
        }

        internal void Build(ISFCImplementationObject implObj, IPLCopenXMLImportReporter reporter)
        {
            if (implObj == null)
                throw new ArgumentNullException("implObj");
            ISFCElementFactory factory = APEnvironment.CreateSFCElementFactory();
            var reached = new HashSet<Node>();
            // The first initial step in document order is the start. Without any initial step, the
            // first step is used. Without any step, nothing is added and every node is warned
            // about.
            Node start = _nodes.FirstOrDefault(n => n.Kind == "Step" && n.Initial) ?? _nodes.FirstOrDefault(n => n.Kind == "Step");
            var todo = new Stack<Node>();
            if (start != null)
                todo.Push(start);
            while (todo.Count > 0)
            {
                Node node = todo.Pop();
                // Add returns false for a node that was already visited. This keeps converging
                // branches and loops back to an earlier step from being added twice or walked
                // forever.
                if (!reached.Add(node))
                    continue;
                ISFCElement sfcElement = null;
                if (node.Kind == "Step")
                {
                    sfcElement = factory.CreateStep(node.Name, node.Initial);
                    // The action blocks found here are marked as reached so they do not produce
                    // the dangling warning. An action block connected only to a non-step is never
                    // matched and is warned about.
                    foreach (Node actions in _nodes.Where(a => a.Kind == "Actions" && a.Predecessors.Contains(node.LocalId)))
                    {
                        reached.Add(actions);
                        foreach (string action in actions.Actions)
                            sfcElement.Actions.Add(action);
                    }
                }
                else if (node.Kind == "Transition")
                    sfcElement = factory.CreateTransition(node.Text);
                else if (node.Kind == "Jump")
                    sfcElement = factory.CreateJump(node.Text);
                // Branch nodes leave sfcElement null, so nothing is added for them, but their
                // successors are still followed below.
                if (sfcElement != null)
                    implObj.Elements.Add(sfcElement);

                // The successors in document order: the first is visited next.
                foreach (Node next in _nodes.Where(n => n.Kind != "Actions" && n.Predecessors.Contains(node.LocalId)).Reverse())
                    todo.Push(next);
            }

            // One warning is given per unreached node, with the same text each time.
            foreach (Node node in _nodes.Where(n => !reached.Contains(n)))
                reporter.ReportWarning(Resources.ImportWarning_SFC_DanglingElement);
        }

        private sealed class Node
        {
            /// <summary>
            /// A missing or malformed localId is reported and leaves LocalId at 0. Such a node can
            /// still match another element whose refLocalId is 0.
            /// </summary>
            internal Node(XmlElement element, string stKind, IPLCopenXMLImportReporter reporter)
            {
                Kind = stKind;
                ulong localId;
                if (!element.HasAttribute("localId"))
                    reporter.ReportError(Resources.ImportError_LocalIdMissing);
                else if (ulong.TryParse(element.GetAttribute("localId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out localId))
                    LocalId = localId;
                else
                    reporter.ReportError(Resources.ImportError_LocalIdMalformed);
                // GetElementsByTagName searches all descendants, not only direct children, so
                // connection points nested anywhere below the element also count as predecessors.
                foreach (XmlElement pointIn in element.GetElementsByTagName("connectionPointIn"))
                    foreach (Connection c in new ConnectionPointIn(pointIn, reporter).Connections)
                        Predecessors.Add(c.RefLocalId);
            }

            internal string Kind { get; }

            internal ulong LocalId { get; }

            internal string Name { get; set; }

            internal bool Initial { get; set; }

            internal string Text { get; set; }

            /// <summary>
            /// These are the refLocalIds of the incoming connections. The same id may appear more
            /// than once.
            /// </summary>
            internal List<ulong> Predecessors { get; } = new List<ulong>();

            internal List<string> Actions { get; } = new List<string>();
        }
    }
}
