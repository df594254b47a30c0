// Stand-in for the host platform: the network body model: the body with its networks, the box
// tree nodes and operands (ids unique within the process), and the type provider, which reads the
// BOOL variables from the declaration of the object it is initialized with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.NWLObject
{
    [TypeGuid("{25e509de-33d4-4447-93f8-c9e4ea381c8b}")]
    public class NWLImplementationObject : INWLImplementationObject
    {
        private readonly List<INetwork> _networks = new List<INetwork>();

        public IMetaObject MetaObject { get; set; }

        public IObject OwnerObject { get; set; }

        public string DefaultViewMode { get; set; } = "Fbd";

        public INetwork[] NetworkList => _networks.ToArray();

        public INetwork GetNetwork(int nIndex) => _networks[nIndex];

        public void InsertNetwork(int nIndex, INetwork network) => _networks.Insert(nIndex, network);

        public void RemoveNetwork(int nIndex) => _networks.RemoveAt(nIndex);

        public string GetContentString(ref long nPosition, ref int nLength, bool bWord) => string.Empty;

        public string GetPositionText(long nPosition) => "Network " + (nPosition + 1);
    }

    [TypeGuid("{d9a99d73-b633-47db-b876-a752acb25871}")]
    public class Network : INetwork
    {
        private readonly List<IBoxTree> _trees = new List<IBoxTree>();

        public bool OutCommented { get; set; }

        public string Comment { get; set; }

        public string Label { get; set; }

        public string Title { get; set; }

        public int NetworkItemCount => _trees.Count;

        public IBoxTree GetTree(int nIndex) => _trees[nIndex];

        public void AddTree(IBoxTree tree) => _trees.Add(tree);
    }

    public abstract class BoxTreeNode : IBoxTree
    {
        private static long s_nextId;

        public long Id { get; } = System.Threading.Interlocked.Increment(ref s_nextId);

        public abstract void Visit(IBoxTreeVisitor visitor);
    }

    [TypeGuid("{c9b2f165-48a2-4a45-8326-3952d8a3d708}")]
    public class Operand : IOperand
    {
        private static long s_nextId;

        public long Id { get; } = System.Threading.Interlocked.Increment(ref s_nextId);

        public string Text { get; set; }

        public override string ToString() => Text;
    }

    [TypeGuid("{9de7f100-1b87-424c-a62e-45b0cfc85ed2}")]
    public class BoxTreeOperand : BoxTreeNode, IBoxTreeOperand
    {
        public IOperand Operand { get; set; }

        public bool Negated { get; set; }

        public string Edge { get; set; } = "none";

        public override void Visit(IBoxTreeVisitor visitor) => visitor.VisitOperand(this);
    }

    [TypeGuid("{acfc6f68-8e3a-4af5-bf81-3dd512095a46}")]
    public class BoxTreeBox : BoxTreeNode, IBoxTreeBox5
    {
        public string BoxType { get; set; }

        public string Instance { get; set; } = string.Empty;

        public IBoxTreeParams InputParams { get; } = new Params();

        public IBoxTreeParams OutputParams { get; } = new Params();

        public bool? En { get; set; }

        public bool? Eno { get; set; }

        public override void Visit(IBoxTreeVisitor visitor) => visitor.VisitBox(this);

        private sealed class Params : IBoxTreeParams
        {
            private readonly List<string> _names = new List<string>();
            private readonly List<IBoxTree> _trees = new List<IBoxTree>();

            public string[] Names => _names.ToArray();

            public IBoxTree[] Trees => _trees.ToArray();

            public void Add(string stName, IBoxTree tree)
            {
                _names.Add(stName);
                _trees.Add(tree);
            }

            public void SetName(int nIndex, string stName) => _names[nIndex] = stName;
        }
    }

    [TypeGuid("{9873c309-1f09-4ebf-9078-42d8057ef11b}")]
    public class BoxTreeAssign : BoxTreeNode, IBoxTreeAssign
    {
        public IOperand Target { get; set; }

        public IBoxTree Value { get; set; }

        public bool Negated { get; set; }

        public string Storage { get; set; } = "none";

        public override void Visit(IBoxTreeVisitor visitor) => visitor.VisitAssign(this);
    }

    [TypeGuid("{5f9848d3-568d-4cc5-9e31-8e28e9607ff1}")]
    public class BoxTreeTerminator : BoxTreeNode, IBoxTreeTerminator
    {
        public string Kind { get; set; }

        public string Label { get; set; }

        public IBoxTree Condition { get; set; }

        public override void Visit(IBoxTreeVisitor visitor) => visitor.VisitTerminator(this);
    }

    [TypeGuid("{476e7a2e-5867-46df-86b3-c12a944bcddc}")]
    public class NWLTypeProvider : INWLTypeProvider
    {
        private static readonly Regex Declaration = new Regex(@"^\s*(?<names>[A-Za-z_][A-Za-z0-9_]*(\s*,\s*[A-Za-z_][A-Za-z0-9_]*)*)\s*(AT\s+\S+\s*)?:\s*(?<type>[A-Za-z_][A-Za-z0-9_]*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);

        private readonly HashSet<string> _booleans = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Reads the BOOL variables of the object's declaration.</summary>
        public void Initialize(int nProjectHandle, Guid objectGuid)
        {
            _booleans.Clear();
            var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            IObject obj = objects.GetObjectToRead(nProjectHandle, objectGuid).Object;
            var declaration = (obj as POUObject.IPOUObject)?.Interface as VarDeclObject.ITextVarDeclObject;
            if (declaration == null)
                return;
            foreach (Match m in Declaration.Matches(declaration.TextDocument.Text ?? string.Empty))
                if (string.Equals(m.Groups["type"].Value, "BOOL", StringComparison.OrdinalIgnoreCase))
                    foreach (string name in m.Groups["names"].Value.Split(','))
                        _booleans.Add(name.Trim());
        }

        public bool IsBoolean(IOperand operand, TypeHandlingMode mode)
        {
            string text = (operand.Text ?? string.Empty).Trim();
            return _booleans.Contains(text) || string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "FALSE", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A box is wired when its first input is another box.</summary>
        public bool Wired(IBoxTreeBox box, NWLDisplayMode displayMode, TypeHandlingMode mode, bool bRecursive, object context)
        {
            return box.InputParams.Trees.FirstOrDefault() is IBoxTreeBox;
        }
    }

    /// <summary>Drops the input names of operators (AND, OR, ...), which take their inputs in order.</summary>
    public class NWLUnnecessaryParameterNamesRemover : IBoxTreeVisitor
    {
        private static readonly HashSet<string> Operators = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "AND", "OR", "XOR", "NOT", "ADD", "SUB", "MUL", "DIV", "MOD", "MOVE", "GT", "GE", "EQ", "NE", "LE", "LT", "SEL", "MAX", "MIN"
        };

        public void VisitOperand(IBoxTreeOperand operand)
        {
        }

        public void VisitBox(IBoxTreeBox box)
        {
            string[] names = box.InputParams.Names;
            for (int i = 0; i < names.Length; i++)
            {
                if (Operators.Contains(box.BoxType ?? string.Empty) && names[i] != "EN")
                    box.InputParams.SetName(i, string.Empty);
            }
            foreach (IBoxTree tree in box.InputParams.Trees)
                tree?.Visit(this);
        }

        public void VisitAssign(IBoxTreeAssign assign) => assign.Value?.Visit(this);

        public void VisitTerminator(IBoxTreeTerminator terminator) => terminator.Condition?.Visit(this);
    }
}
