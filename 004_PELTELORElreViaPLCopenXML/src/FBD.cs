/*
 * Turns the children of an FBD body element into graphical objects kept in one list and indexed by
 * local id, then hands them to the ladder import visitor to build networks in an implementation
 * object. The constructor must run before Build, since it fills the list that Build walks. Build
 * first makes one network for each output variable, jump and return, in list order. It then makes
 * one for each block still unprocessed whose output is terminal, and moves each of these to the
 * index the visitor computes for it. Elements with no meaning in these networks give warnings, and
 * unknown ones give errors; reading always goes on with the next child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.NWLObject;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// An FBD body: read from its PLCopen elements, one network for each output variable, jump or
    /// return, and for each block whose output goes nowhere. Comments, labels, titles and the SFC
    /// elements have no place in these networks and are ignored with a warning.
    /// </summary>
    internal class FBD : IGraphicalLanguage
    {
        private readonly IObject _ownerObject;
        /// <summary>
        /// The list is handed by reference to the id generator built in the constructor; Objects,
        /// the indexer and Build all work from what it holds.
        /// </summary>
        private List<GraphicalObjectBase> _objects = new List<GraphicalObjectBase>();
        private readonly Ladder.UniqueIdGenerator _uniqueIdGenerator;

        internal FBD(XmlElement element, IObject owningObject, IPLCopenXMLImportReporter reporter)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            if (reporter == null)
                throw new ArgumentNullException("reporter");
            // Unlike element and reporter, owningObject is stored unchecked, so OwnerObject can
            // return null.
            _ownerObject = owningObject;
            _uniqueIdGenerator = new Ladder.UniqueIdGenerator(ref _objects);

            foreach (XmlNode childNode in element.ChildNodes)
            {
                // Whitespace, XML comments and other non-element nodes are skipped before the name
                // switch.
                if (childNode.NodeType != XmlNodeType.Element)
                    continue;
                XmlElement child = (XmlElement)childNode;
                // gob stays null for the ignored and unknown kinds, so only the seven kinds built
                // below reach id registration.
                GraphicalObjectBase gob = null;
                switch (child.Name)
                {
                    case "block": gob = new Block(child, reporter, false); break;
                    case "inVariable": gob = new InVariable(child, reporter, false); break;
                    case "outVariable": gob = new OutVariable(child, reporter, false); break;
                    case "jump": gob = new Jump(child, reporter, false); break;
                    case "return": gob = new Return(child, reporter, false); break;
                    case "connector": gob = new Connector(child, reporter, false); break;
                    case "continuation": gob = new Continuation(child, reporter, false); break;
                    case "comment": reporter.ReportWarning(Resources.ImportWarning_FBD_CommentIgnored); break;
                    case "label": reporter.ReportWarning(Resources.ImportWarning_FBD_LabelIgnored); break;
                    case "vendorElement": reporter.ReportWarning(Resources.ImportWarning_FBD_TitleIgnored); break;
                    case "error": reporter.ReportWarning(Resources.ImportWarning_FBD_ErrorIgnored); break;
                    case "inOutVariable": reporter.ReportWarning(Resources.ImportWarning_FBD_InOutVariableIgnored); break;
                    case "actionBlock": reporter.ReportWarning(Resources.ImportWarning_FBD_ActionBlockIgnored); break;
                    case "step": reporter.ReportWarning(Resources.ImportWarning_FBD_StepIgnored); break;
                    case "transition": reporter.ReportWarning(Resources.ImportWarning_FBD_TransitionIgnored); break;
                    case "jumpStep": reporter.ReportWarning(Resources.ImportWarning_FBD_JumpStepIgnored); break;
                    case "macroStep": reporter.ReportWarning(Resources.ImportWarning_FBD_MacroStepIgnored); break;
                    // Both convergence kinds fall through to one warning, and both divergence
                    // kinds below do the same.
                    case "selectionConvergence":
                    case "simultaneousConvergence": reporter.ReportWarning(Resources.ImportWarning_FBD_ConvergenceIgnored); break;
                    case "selectionDivergence":
                    case "simultaneousDivergence": reporter.ReportWarning(Resources.ImportWarning_FBD_DivergenceIgnored); break;
                    // An unknown element name reports an error, but reading goes on with the next
                    // child.
                    default: reporter.ReportError(Resources.ImportError_UnknownFBDElement); break;
                }
                if (gob == null)
                    continue;
                // With a duplicate localId the first element is kept and the later one is reported
                // and dropped; for example, two blocks with localId 5 leave only the first in the
                // list.
                if (!_uniqueIdGenerator.ContainsKey(gob.LocalId))
                    _uniqueIdGenerator.Add(gob);
                else
                    reporter.ReportError(String.Format(Resources.ImportError_LocalIdNotUnique, gob.LocalId));
            }
        }

        public IObject OwnerObject
        {
            get { return _ownerObject; }
        }

        public List<GraphicalObjectBase> Objects
        {
            get { return _objects; }
        }

        public GraphicalObjectBase this[ulong nLocalId]
        {
            get { return _uniqueIdGenerator.Get(nLocalId); }
        }

        public IEnumerable<GraphicalObjectBase> GetAllObjects()
        {
            return _uniqueIdGenerator.GetAllObjects();
        }

        /// <summary>Builds the networks into the implementation, in document order.</summary>
        internal void Build(INWLImplementationObject implObj, IPLCopenXMLImportReporter reporter)
        {
            if (implObj == null)
                throw new ArgumentNullException("implObj");
            // The view mode is set before any network is created.
            implObj.DefaultViewMode = "Fbd";

            var importVisitor = new Ladder.ImportVisitor(implObj, this, _objects);
            // This preparation runs once, before either network loop.
            importVisitor.PrepareSubTreeGobs();
            // ToList takes a snapshot of the list, so the loop does not depend on later changes to
            // it; network ids come from the same generator that holds the element ids.
            foreach (GraphicalObjectBase gob in _objects.Where(x => x is OutVariable || x is Jump || x is Return).ToList())
                importVisitor.CreateNetwork(_uniqueIdGenerator.GetNextLocalId(), gob, true);
            // Only blocks left over after the sink networks, and whose IsTerminal check holds for
            // this body, get a network of their own.
            foreach (GraphicalObjectBase gob in importVisitor.GetUnProcessedElements(_objects).Where(x => x is Block && x.IsTerminal(this)).ToList())
            {
                ulong networkLocalId = _uniqueIdGenerator.GetNextLocalId();
                importVisitor.CreateNetwork(networkLocalId, gob, true);
                // Unlike the sink networks, which stay in creation order, each of these is moved
                // to the index the visitor computes from its id.
                importVisitor.MoveNetworkToIndex(importVisitor.CalculateNetworkInsertionIndex(networkLocalId), networkLocalId);
            }
        }
    }
}
