using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// One node of an element's type description: a property with its value, its parent and its
	/// children (enumerated in their order).
	/// </summary>
	public interface ITypeNode : IEnumerable<ITypeNode>
	{
		/// <summary>The node's value as set on the element, or null.</summary>
		object Value { get; }

		/// <summary>The node above, or null for a root.</summary>
		ITypeNode Parent { get; }

		/// <summary>The nodes of this one's subtree that carry the attribute.</summary>
		ITypeNode[] FindTypeNodesByAttribute(string stAttribute);
	}

	/// <summary>A type node that stands for a visualisation referenced by the element (a frame's).</summary>
	public interface IVisualizationNode : ITypeNode
	{
	}

	/// <summary>The type description of an element: the tree of its type nodes.</summary>
	public interface ITypeNodeTree
	{
		/// <summary>The nodes of the whole tree that carry the attribute.</summary>
		ITypeNode[] FindTypeNodesByAttribute(string stAttribute);
	}

	/// <summary>A type node of a basic type, whose value is set directly.</summary>
	public interface IBasicTypeNode : ITypeNode
	{
	}

	/// <summary>A type node of a structure, whose values are its children's.</summary>
	public interface IStructuredTypeNode : ITypeNode
	{
	}
}
