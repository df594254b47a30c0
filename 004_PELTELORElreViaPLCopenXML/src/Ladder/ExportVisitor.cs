using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.NWLObject;

namespace PELTELOR.ElreVia.PLCopenXML.Ladder
{
    /// <summary>
    /// Writes the box trees of a network as LD elements: an assignment becomes a coil, a jump or
    /// return its element, an AND contacts in series, an OR parallel branches, a BOOL operand a
    /// contact, another operand an input variable and any other box a block. Each element is fed
    /// from what the visit before it produced, the power rail at the start of a branch.
    /// </summary>
    internal class ExportVisitor : IBoxTreeVisitor
    {
        private readonly LD _ld;
        private readonly IPLCopenXMLExportReporter _reporter;
        private List<Connection> _input;
        private List<Connection> _result;
        private long _branchId;

        internal ExportVisitor(LD ld, IPLCopenXMLExportReporter reporter)
        {
            _ld = ld;
            _reporter = reporter;
        }

        /// <summary>Starts a network: the power flow comes from the left rail.</summary>
        internal void Initialize()
        {
            _input = FromRail();
            _result = _input;
        }

        /// <summary>Starts a top-level tree of the network on a branch of its own.</summary>
        internal void ResetTopLevel()
        {
            _branchId++;
            _input = FromRail();
        }

        public void VisitOperand(IBoxTreeOperand operand)
        {
            if (_ld.IsBoolean(operand.Operand, TypeHandlingMode.Normal))
            {
                _result = Add(new Contact(null, null, null, NextId(), 0m, 0m, null, operand.Operand.Text, operand.Negated, operand.Edge, PointIn(_input), null));
            }
            else
            {
                _result = Add(new InVariable(null, null, null, NextId(), 0m, 0m, null, operand.Operand.Text, operand.Negated, null));
            }
        }

        public void VisitBox(IBoxTreeBox box)
        {
            string stType = (box.BoxType ?? string.Empty).Trim().ToUpperInvariant();
            IBoxTree[] inputs = box.InputParams.Trees;
            if (stType == "AND")
            {
                // In series: each input is fed by the one before it.
                foreach (IBoxTree input in inputs)
                {
                    Visit(input);
                    _input = _result;
                }
                return;
            }
            if (stType == "OR")
            {
                // In parallel: every branch starts from the same power flow.
                List<Connection> start = _input;
                var ends = new List<Connection>();
                foreach (IBoxTree input in inputs)
                {
                    _input = start;
                    Visit(input);
                    ends.AddRange(_result);
                }
                _result = ends;
                return;
            }

            var inputVariables = new List<BlockVariable>();
            string[] names = box.InputParams.Names;
            List<Connection> flow = _input;
            for (int i = 0; i < inputs.Length; i++)
            {
                _input = FromRail();
                List<Connection> source = flow;
                if (inputs[i] != null && !(names[i] == "EN" && inputs[i] is IBoxTreeOperand && ((IBoxTreeOperand)inputs[i]).Operand.Text == "TRUE"))
                {
                    Visit(inputs[i]);
                    source = _result;
                }
                inputVariables.Add(new BlockVariable(names[i], false, PointIn(source), null));
            }
            var outputVariables = box.OutputParams.Names.Select(n => new BlockVariable(n, false, null, new ConnectionPointOut(null, null, null, n, "none", false))).ToList();
            var block = new Block(null, null, null, NextId(), 0m, 0m, null, box.BoxType, box.Instance, inputVariables, outputVariables);
            _result = Add(block);
            if (outputVariables.Count > 0)
                _result = new List<Connection> { new Connection(null, null, null, block.LocalId, outputVariables[0].FormalParameter) };
        }

        public void VisitAssign(IBoxTreeAssign assign)
        {
            Visit(assign.Value);
            _result = Add(new Coil(null, null, null, NextId(), 0m, 0m, null, assign.Target.Text, assign.Negated, assign.Storage, PointIn(_result), null));
        }

        public void VisitTerminator(IBoxTreeTerminator terminator)
        {
            Visit(terminator.Condition);
            if (terminator.Kind == "JMP")
                _result = Add(new Jump(null, null, null, NextId(), 0m, 0m, null, terminator.Label, PointIn(_result)));
            else
                _result = Add(new Return(null, null, null, NextId(), 0m, 0m, null, PointIn(_result)));
        }

        /// <summary>Visits a tree fed by the current power flow; no tree passes the flow on unchanged.</summary>
        private void Visit(IBoxTree tree)
        {
            if (tree == null)
                _result = _input;
            else
                tree.Visit(this);
        }

        private ulong NextId()
        {
            return _ld.UniqueIdGenerator.GetNextLocalId();
        }

        private List<Connection> Add(GraphicalObjectBase gob)
        {
            _ld.UniqueIdGenerator.Add(gob);
            _ld.UniqueIdGenerator.SetBranchId(gob, _branchId);
            return new List<Connection> { new Connection(null, null, null, gob.LocalId, string.Empty) };
        }

        private static List<Connection> FromRail()
        {
            return new List<Connection> { new Connection(null, null, null, Common.ReservedIdLeftPowerRail, string.Empty) };
        }

        private static ConnectionPointIn PointIn(List<Connection> connections)
        {
            return new ConnectionPointIn(null, new Connections(connections), null, null);
        }
    }
}
