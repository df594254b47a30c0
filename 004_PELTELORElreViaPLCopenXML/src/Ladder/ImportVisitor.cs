/*
 * Converts the graphical elements of one body into networks of box trees and places them among the
 * implementation's networks. PrepareSubTreeGobs must run first, because every later lookup reads
 * the id index and the set of right-rail feeders it builds. Each CreateNetwork call reads
 * backwards from one or more ends and marks every element it consumes as processed, so
 * GetUnProcessedElements then shows what is left. Each network also records the document position
 * of its earliest element. The ordering methods and the comment, title and label methods use that
 * position to place networks and attach what precedes them.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.NWLObject;

namespace PELTELOR.ElreVia.PLCopenXML.Ladder
{
    /// <summary>
    /// Turns the elements of a graphical body into networks of box trees. A network is read
    /// backwards from its ends (coils, jumps, returns, output variables, the last element before the
    /// right power rail): contacts in series become an AND, parallel branches an OR, blocks boxes
    /// with their inputs, and the power rail the start of the power flow. Comments, titles and
    /// labels go to the network that follows them in the document.
    /// </summary>
    internal class ImportVisitor
    {
        private readonly INWLImplementationObject _implObj;
        private readonly IGraphicalLanguage _language;
        /// <summary>
        /// Elements in document order; an element's index in this list is its position for ordering
        /// networks and for finding what stands before them.
        /// </summary>
        private readonly List<GraphicalObjectBase> _objects;
        /// <summary>
        /// Elements some network already owns; the first network that reaches an element keeps it,
        /// and later networks do not take it again.
        /// </summary>
        private readonly HashSet<GraphicalObjectBase> _processed = new HashSet<GraphicalObjectBase>();
        /// <summary>
        /// Elements whose tree is being built on the current recursion path; an element met again
        /// on the same path yields null, so a feedback loop cannot recurse forever.
        /// </summary>
        private readonly HashSet<GraphicalObjectBase> _building = new HashSet<GraphicalObjectBase>();
        /// <summary>
        /// Networks by the local id passed to CreateNetwork; a repeated id overwrites the earlier
        /// entry.
        /// </summary>
        private readonly Dictionary<ulong, INetwork> _networks = new Dictionary<ulong, INetwork>();
        /// <summary>
        /// Per network, the smallest index in _objects among the elements it consumed, or
        /// _objects.Count when it consumed none.
        /// </summary>
        private readonly Dictionary<INetwork, int> _firstIndex = new Dictionary<INetwork, int>();
        /// <summary>
        /// Null until PrepareSubTreeGobs runs; Get, Cone, BuildInput and IsRungEnd all depend on it
        /// and on _rightRailInputs.
        /// </summary>
        private Dictionary<ulong, GraphicalObjectBase> _byId;
        private HashSet<ulong> _rightRailInputs;
        /// <summary>
        /// Elements consumed by the network being built, collected by MarkProcessed and used for
        /// its first index.
        /// </summary>
        private List<GraphicalObjectBase> _current;
        /// <summary>
        /// Assignments of coils met in series while one end's tree is built; they are added to the
        /// network ahead of that end's tree.
        /// </summary>
        private List<IBoxTree> _extraTrees;

        internal ImportVisitor(INWLImplementationObject implObj, IGraphicalLanguage language, List<GraphicalObjectBase> objects)
        {
            _implObj = implObj;
            _language = language;
            _objects = objects;
        }

        /// <summary>Indexes the elements by local id and notes what feeds the right power rail.</summary>
        internal void PrepareSubTreeGobs()
        {
            _byId = new Dictionary<ulong, GraphicalObjectBase>();
            // With duplicate local ids, the first element in document order is kept and the later
            // ones are never reached by id.
            foreach (GraphicalObjectBase gob in _objects)
                if (!_byId.ContainsKey(gob.LocalId))
                    _byId.Add(gob.LocalId, gob);
            // Local ids of everything connected to any right power rail's inputs.
            _rightRailInputs = new HashSet<ulong>(_objects.OfType<RightPowerRail>().SelectMany(r => r.GetInputConnections()).Select(c => c.RefLocalId));
        }

        /// <summary>The elements of the list no network holds yet (comments, labels, titles and rails aside).</summary>
        internal List<GraphicalObjectBase> GetUnProcessedElements(List<GraphicalObjectBase> objects)
        {
            return objects.Where(g => !_processed.Contains(g) && IsNetworkElement(g)).ToList();
        }

        /// <summary>
        /// Adds a network at the end of the body. From the left power rail (bFromElement false) it
        /// is the first rung not yet read, with every rung that shares elements with it; from an
        /// element (a block or output variable no rung reached) it is that element's tree.
        /// </summary>
        internal void CreateNetwork(ulong networkLocalId, GraphicalObjectBase start, bool bFromElement)
        {
            var ends = new List<GraphicalObjectBase>();
            if (bFromElement)
            {
                // An element already taken creates no network and no _networks entry, so the later
                // lookups by this id find nothing.
                if (_processed.Contains(start))
                    return;
                // A block's network ends in the output variables it feeds, where there are any.
                ends.AddRange(_objects.OfType<OutVariable>().Where(o => !_processed.Contains(o) && o.GetInputConnections().Any(c => c.RefLocalId == start.LocalId)));
                if (ends.Count == 0)
                    ends.Add(start);
            }
            else
            {
                // The earliest unprocessed rung end in document order seeds the network.
                GraphicalObjectBase first = _objects.FirstOrDefault(g => !_processed.Contains(g) && IsRungEnd(g));
                if (first == null)
                    return;
                ends.Add(first);
                var cone = Cone(first);
                bool bChanged = true;
                // Grows the end set to a fixed point: an end joins when its cone shares an element
                // with the union so far. Cones exclude the left rail, so sharing the rail alone
                // never merges rungs. Example: seed A, and the list order is C then B, where B
                // overlaps A and C overlaps only B. The first pass rejects C, adds B and widens
                // the union. The second pass then adds C.
                while (bChanged)
                {
                    bChanged = false;
                    foreach (GraphicalObjectBase other in _objects.Where(g => !_processed.Contains(g) && IsRungEnd(g) && !ends.Contains(g)).ToList())
                    {
                        var otherCone = Cone(other);
                        if (otherCone.Overlaps(cone))
                        {
                            ends.Add(other);
                            cone.UnionWith(otherCone);
                            bChanged = true;
                        }
                    }
                }
                // Trees enter the network in the document order of their ends.
                ends = ends.OrderBy(g => _objects.IndexOf(g)).ToList();
            }

            INetwork network = APEnvironment.CreateNetwork();
            // Reset per network so the first index reflects only this network's elements.
            _current = new List<GraphicalObjectBase>();
            foreach (GraphicalObjectBase end in ends)
            {
                // Reset per end so that each end's series-coil assignments precede its own tree.
                _extraTrees = new List<IBoxTree>();
                IBoxTree tree = BuildEnd(end);
                foreach (IBoxTree extra in _extraTrees)
                    network.AddTree(extra);
                if (tree != null)
                    network.AddTree(tree);
                // Coils, output variables, jumps and returns built as ends never pass through
                // BuildTree, so the end itself is marked here; MarkProcessed ignores repeats.
                MarkProcessed(end);
            }

            // Always appended at the end; MoveNetworkToIndex can place it afterwards.
            _implObj.InsertNetwork(_implObj.NetworkList.Length, network);
            _networks[networkLocalId] = network;
            // Example: consumed elements at indexes 7, 3 and 12 give a first index of 3.
            _firstIndex[network] = _current.Count > 0 ? _current.Min(g => _objects.IndexOf(g)) : _objects.Count;
        }

        /// <summary>Where the network belongs among the others: before the first that starts later in the document.</summary>
        internal int CalculateNetworkInsertionIndex(ulong networkLocalId)
        {
            INetwork network;
            // An id no CreateNetwork call stored yields the current list length, which means after
            // everything.
            if (!_networks.TryGetValue(networkLocalId, out network))
                return _implObj.NetworkList.Length;
            // Counts the networks that go before this one. A network this visitor did not create
            // always counts. One it created counts only if it starts strictly earlier. Example:
            // others start at 2 and 9, plus one foreign network; a network starting at 5 gets
            // index 2.
            int nFirst = _firstIndex[network];
            int index = 0;
            foreach (INetwork other in _implObj.NetworkList)
            {
                int nOther;
                if (other != network && (!_firstIndex.TryGetValue(other, out nOther) || nOther < nFirst))
                    index++;
            }
            return index;
        }

        internal void MoveNetworkToIndex(int index, ulong networkLocalId)
        {
            INetwork network;
            if (!_networks.TryGetValue(networkLocalId, out network))
                return;
            // Removing first shortens the list by one, so the target index is clamped to the new
            // length before inserting.
            int current = System.Array.IndexOf(_implObj.NetworkList, network);
            _implObj.RemoveNetwork(current);
            _implObj.InsertNetwork(System.Math.Min(index, _implObj.NetworkList.Length), network);
        }

        /// <summary>Gives each network the comments and the title that stand before it.</summary>
        internal void SetCommentTitleAndLabel()
        {
            for (int i = 0; i < _objects.Count; i++)
            {
                // Each comment or title goes to the first network that starts after it; an element
                // inside an earlier network's span still goes to the next network.
                INetwork network = NetworkAfter(i);
                if (network == null)
                    continue;
                var comment = _objects[i] as Comment;
                if (comment != null && !string.IsNullOrEmpty(comment.Content))
                    network.Comment = string.IsNullOrEmpty(network.Comment) ? comment.Content : network.Comment + System.Environment.NewLine + comment.Content;
                var vendorElement = _objects[i] as VendorElement;
                if (vendorElement != null && vendorElement.ElementType == "networktitle")
                    network.Title = vendorElement.AlternativeText;
            }
        }

        /// <summary>Gives each network the label that stands before it.</summary>
        internal void SetLabel()
        {
            for (int i = 0; i < _objects.Count; i++)
            {
                var label = _objects[i] as Label;
                // Several labels before one network overwrite each other, so the last one stands.
                INetwork network = label != null ? NetworkAfter(i) : null;
                if (network != null)
                    network.Label = label.LabelText;
            }
        }

        private INetwork NetworkAfter(int index)
        {
            // Picks the network with the smallest first index strictly greater than the given
            // index, or null when none starts later.
            return _firstIndex.Where(n => n.Value > index).OrderBy(n => n.Value).Select(n => n.Key).FirstOrDefault();
        }

        private static bool IsNetworkElement(GraphicalObjectBase gob)
        {
            return !(gob is Comment || gob is Label || gob is VendorElement || gob is LeftPowerRail || gob is RightPowerRail || gob is Error);
        }

        /// <summary>A coil, jump or return, or what feeds the right power rail, that feeds nothing further on.</summary>
        private bool IsRungEnd(GraphicalObjectBase gob)
        {
            // The right power rail itself is not a network element, so feeding the rail does not
            // disqualify an element; only feeding a real element does.
            if (!(gob is Coil || gob is Jump || gob is Return || (_rightRailInputs.Contains(gob.LocalId) && IsNetworkElement(gob))))
                return false;
            // Example: a coil whose output drives a further contact is in series and is not an
            // end; the rung's true end lies further on.
            return !_objects.Any(o => IsNetworkElement(o) && o.GetInputConnections().Any(c => c.RefLocalId == gob.LocalId));
        }

        /// <summary>The elements an end is reached from (the power rail aside).</summary>
        private HashSet<GraphicalObjectBase> Cone(GraphicalObjectBase end)
        {
            var cone = new HashSet<GraphicalObjectBase>();
            // Iterative depth-first walk over input connections, so long rungs do not deepen the
            // call stack.
            var todo = new Stack<GraphicalObjectBase>();
            todo.Push(end);
            while (todo.Count > 0)
            {
                GraphicalObjectBase gob = todo.Pop();
                // Null covers dangling ids and missing connectors; the failing Add stops revisits,
                // so loops end.
                if (gob == null || gob is LeftPowerRail || !cone.Add(gob))
                    continue;
                foreach (Connection c in gob.GetInputConnections())
                    todo.Push(Get(c.RefLocalId));
                var continuation = gob as Continuation;
                if (continuation != null)
                    todo.Push(_objects.OfType<Connector>().FirstOrDefault(k => k.Name == continuation.Name));
            }
            return cone;
        }

        private GraphicalObjectBase Get(ulong nLocalId)
        {
            GraphicalObjectBase gob;
            // Returns null for an unknown id; callers treat that as no source.
            return _byId.TryGetValue(nLocalId, out gob) ? gob : null;
        }

        private void MarkProcessed(GraphicalObjectBase gob)
        {
            if (_processed.Add(gob))
                _current.Add(gob);
        }

        private IBoxTree BuildEnd(GraphicalObjectBase end)
        {
            var coil = end as Coil;
            if (coil != null)
                return Assign(coil.Variable, BuildInput(coil.ConnectionPointIn) ?? True(), coil.Negated, coil.Storage);
            var outVariable = end as OutVariable;
            if (outVariable != null)
                return Assign(outVariable.Expression, BuildInput(outVariable.ConnectionPointIn), outVariable.Negated, "none");
            var jump = end as Jump;
            if (jump != null)
                return Terminator("JMP", jump.LabelText, BuildInput(jump.ConnectionPointIn));
            if (end is Return)
                return Terminator("RET", null, BuildInput(((Return)end).ConnectionPointIn));
            return BuildTree(end);
        }

        /// <summary>The tree of what feeds an input: one connection's tree, or the OR of several.</summary>
        private IBoxTree BuildInput(ConnectionPointIn input)
        {
            if (input == null)
                return null;
            // A literal expression on the input takes precedence over any connections.
            if (input.Expression != null)
                return Operand(input.Expression, false, "none");
            List<Connection> connections = input.Connections.ToList();
            if (connections.Count == 0)
                return null;
            if (connections.Count == 1)
                return BuildTree(Get(connections[0].RefLocalId));
            // Several connections form an OR named IN1 to INn, each name computed from the current
            // count. A branch straight from the rail becomes TRUE, so rail-or-x yields OR(TRUE,
            // x).
            IBoxTreeBox or = Box("OR");
            foreach (Connection c in connections)
                or.InputParams.Add("IN" + (or.InputParams.Names.Length + 1), BuildTree(Get(c.RefLocalId)) ?? True());
            return or;
        }

        /// <summary>The tree of an element's output; null for the power rail (the power flow itself).</summary>
        private IBoxTree BuildTree(GraphicalObjectBase gob)
        {
            // _building is cleared on exit, so an element shared by two branches is built again
            // for each branch; it only blocks re-entry on the same path.
            if (gob == null || gob is LeftPowerRail || !_building.Add(gob))
                return null;
            try
            {
                MarkProcessed(gob);
                var contact = gob as Contact;
                if (contact != null)
                {
                    IBoxTree operand = Operand(contact.Variable, contact.Negated, contact.Edge);
                    IBoxTree before = BuildInput(contact.ConnectionPointIn);
                    // Example: rail, A, B in series. Building B calls BuildTree(A), which returns
                    // A alone because A hangs off the rail, and the result is AND(IN1 A, IN2 B). A
                    // third contact C then adds IN3 to that same AND.
                    return before == null ? operand : And(before, operand);
                }
                var coil = gob as Coil;
                if (coil != null)
                {
                    // A coil in series writes its variable and passes the power on.
                    IBoxTree value = BuildInput(coil.ConnectionPointIn);
                    _extraTrees.Add(Assign(coil.Variable, value ?? True(), coil.Negated, coil.Storage));
                    // The coil's input flows on to whatever follows, and the assignment is
                    // collected so it is not lost.
                    return value;
                }
                var block = gob as Block;
                if (block != null)
                    return BuildBox(block);
                var inVariable = gob as InVariable;
                if (inVariable != null)
                    return Operand(inVariable.Expression, inVariable.Negated, "none");
                var inOutVariable = gob as InOutVariable;
                if (inOutVariable != null)
                    return Operand(inOutVariable.Expression, false, "none");
                var continuation = gob as Continuation;
                if (continuation != null)
                {
                    Connector connector = _objects.OfType<Connector>().FirstOrDefault(k => k.Name == continuation.Name);
                    if (connector == null)
                        return null;
                    // The connector is consumed here without going through BuildTree, so it is
                    // marked explicitly.
                    MarkProcessed(connector);
                    return BuildInput(connector.ConnectionPointIn);
                }
                return null;
            }
            finally
            {
                _building.Remove(gob);
            }
        }

        private IBoxTree BuildBox(Block block)
        {
            IBoxTreeBox box = Box(block.TypeName);
            // A block with no instance name gets an empty instance.
            box.Instance = block.InstanceName ?? string.Empty;
            // Inputs come first, then in/outs, each under its formal parameter name.
            foreach (BlockVariable v in block.InputVariables.Concat(block.InOutVariables))
            {
                IBoxTree tree = BuildInput(v.ConnectionPointIn);
                if (v.FormalParameter == "EN")
                {
                    ((IBoxTreeBox5)box).En = true;
                    // An unconnected EN defaults to TRUE, so the box always runs.
                    tree = tree ?? True();
                }
                box.InputParams.Add(v.FormalParameter, tree);
            }
            foreach (BlockVariable v in block.OutputVariables)
            {
                if (v.FormalParameter == "ENO")
                    ((IBoxTreeBox5)box).Eno = true;
                // Outputs are declared by name with no tree; what reads them is built from the
                // reader's side.
                box.OutputParams.Add(v.FormalParameter, null);
            }
            return box;
        }

        private IBoxTree And(IBoxTree before, IBoxTree operand)
        {
            IBoxTreeBox and = before as IBoxTreeBox;
            // An existing AND is extended rather than nested, keeping long series flat.
            if (and == null || and.BoxType != "AND")
            {
                and = Box("AND");
                and.InputParams.Add("IN1", before);
            }
            and.InputParams.Add("IN" + (and.InputParams.Names.Length + 1), operand);
            return and;
        }

        private static IBoxTreeBox Box(string stType)
        {
            IBoxTreeBox box = APEnvironment.CreateBoxTreeBox();
            box.BoxType = stType;
            return box;
        }

        private static IBoxTree True()
        {
            return Operand("TRUE", false, "none");
        }

        private static IBoxTree Operand(string stText, bool bNegated, string stEdge)
        {
            IOperand operand = APEnvironment.CreateOperand();
            operand.Text = stText;
            IBoxTreeOperand tree = APEnvironment.CreateBoxTreeOperand();
            tree.Operand = operand;
            tree.Negated = bNegated;
            // A null edge becomes "none".
            tree.Edge = stEdge ?? "none";
            return tree;
        }

        private static IBoxTree Assign(string stTarget, IBoxTree value, bool bNegated, string stStorage)
        {
            IOperand target = APEnvironment.CreateOperand();
            target.Text = stTarget;
            IBoxTreeAssign assign = APEnvironment.CreateBoxTreeAssign();
            assign.Target = target;
            assign.Value = value;
            assign.Negated = bNegated;
            // A null storage becomes "none".
            assign.Storage = stStorage ?? "none";
            return assign;
        }

        private static IBoxTree Terminator(string stKind, string stLabel, IBoxTree condition)
        {
            IBoxTreeTerminator terminator = APEnvironment.CreateBoxTreeTerminator();
            terminator.Kind = stKind;
            terminator.Label = stLabel;
            terminator.Condition = condition;
            return terminator;
        }
    }
}
