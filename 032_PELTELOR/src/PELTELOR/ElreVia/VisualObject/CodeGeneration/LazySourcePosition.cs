using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The source position of a type node of an element, worked out only when it is read: the element's base position
	/// with the node's id. The empty position stands where no base position is known (position 0, no pragma).
	/// Written from its callers (VarAssignGeneratorVisitor, TypeNodeValueAssignmentHelper).
	/// </summary>
	internal class LazySourcePosition
	{
		internal static readonly LazySourcePosition EmptyPosition = new LazySourcePosition(null, null);

		private readonly VisualSourcePosition _basePos;
		private readonly ITypeNode _node;
		private VisualSourcePosition _nodePos;

		internal LazySourcePosition(VisualSourcePosition basePos, ITypeNode node)
		{
			_basePos = basePos;
			_node = node;
		}

		private VisualSourcePosition NodePos
		{
			get
			{
				if (_nodePos == null && _basePos != null && _node != null)
				{
					_nodePos = (VisualSourcePosition)_basePos.Clone();
					_nodePos.TypeNodeId = _node.IdNumber;
				}
				return _nodePos;
			}
		}

		/// <summary>The combined position of the node; 0 when there is none.</summary>
		internal long Position
		{
			get { return NodePos != null ? NodePos.Position : 0; }
		}

		/// <summary>The position pragma to put before parsed text; empty when there is no position.</summary>
		internal string PositionPragma
		{
			get { return NodePos != null ? NodePos.PositionPragma : string.Empty; }
		}
	}
}
