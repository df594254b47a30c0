// Stand-in for the host's element library: the type description of the rectangle element, as the visualisation's
// code generation reads it: one basic type node for each member the rectangle type defines (its position, centre and
// text), holding the element's value of that member; a node's number is the member's.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElements
{
    internal sealed class RectangleDescription : ITypeNodeTree
    {
        /// <summary>The members of the rectangle type with their IEC types.</summary>
        private static readonly string[][] s_members =
        {
            new[] { "m_StaticPosition.iX", "INT" }, new[] { "m_StaticPosition.iY", "INT" },
            new[] { "m_StaticPosition.iWidth", "INT" }, new[] { "m_StaticPosition.iHeight", "INT" },
            new[] { "m_StaticCenter.iX", "INT" }, new[] { "m_StaticCenter.iY", "INT" },
            new[] { "m_StaticTexts.pstText", "STRING" },
        };

        private readonly TypeNode[] _nodes;
        private readonly string _stName;

        internal RectangleDescription(RectangleElement elem)
        {
            _stName = elem.TypeName;
            // only the members the element holds (a member is made when it is first written)
            _nodes = s_members.Where(m => elem.GetVisualElemMember(m[0]) != null)
                .Select(m => new TypeNode(elem.GetVisualElemMember(m[0]), m[0], m[1])).ToArray();
        }

        public string Name
        {
            get { return _stName; }
        }

        public ITypeNode[] TypeNodes
        {
            get { return _nodes; }
        }

        public ITypeNode[] FindTypeNodesByAttribute(string stAttribute)
        {
            return _nodes.Where(n => n.Attributes.HasAttribute(stAttribute)).ToArray();
        }

        public void Accept(ITypeNodeVisitor visitor)
        {
            foreach (TypeNode node in _nodes)
                node.Accept(visitor);
        }

        /// <summary>A member of the rectangle: its value is the element's member's.</summary>
        private sealed class TypeNode : IBasicTypeNode
        {
            private readonly IVisualElemMember _member;

            internal TypeNode(IVisualElemMember member, string stPath, string stType)
            {
                _member = member;
                CompletePath = stPath;
                Type = new LanguageModelBuilder().ParseType(stType);
            }

            public object Value
            {
                get { return _member.Value; }
                set { _member.Value = value; }
            }

            public bool AcceptsExpression
            {
                get { return false; }
            }

            public string[] EnumValues
            {
                get { return new string[0]; }
            }

            public ITypeNode Parent
            {
                get { return null; }
            }

            public string Name
            {
                get { return CompletePath; }
            }

            public string CompletePath { get; }

            public short IdNumber
            {
                get { return (short)_member.Id; }
            }

            public long CRCIdNumber
            {
                get { return _member.Id; }
            }

            public AttributeCollection Attributes { get; } = new AttributeCollection();

            public IType Type { get; }

            public int ChildCount
            {
                get { return 0; }
            }

            public ITypeNode GetChild(int iIndex)
            {
                return null;
            }

            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute)
            {
                return Attributes.HasAttribute(stAttribute) ? new ITypeNode[] { this } : new ITypeNode[0];
            }

            public void Accept(ITypeNodeVisitor visitor)
            {
                visitor.visit(this);
            }

            public IEnumerator<ITypeNode> GetEnumerator()
            {
                return Enumerable.Empty<ITypeNode>().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
