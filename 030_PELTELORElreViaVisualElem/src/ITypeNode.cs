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

		/// <summary>The member's name.</summary>
		string Name { get; }

		/// <summary>The dotted path of the member from the element's root.</summary>
		string CompletePath { get; }

		/// <summary>The node's number in its tree (a generated position names it).</summary>
		short IdNumber { get; }

		/// <summary>The node's number derived from its path, the same in every copy of the element.</summary>
		long CRCIdNumber { get; }

		/// <summary>The member's attributes.</summary>
		AttributeCollection Attributes { get; }

		/// <summary>The member's type; its name is the IEC type name.</summary>
		PELTELOR.ElreVia.Core.LanguageModel.IType Type { get; }

		int ChildCount { get; }

		ITypeNode GetChild(int iIndex);

		/// <summary>Calls the visitor's visit for this node's kind.</summary>
		void Accept(ITypeNodeVisitor visitor);
	}

	/// <summary>A type node that stands for a visualisation referenced by the element (a frame's).</summary>
	public interface IVisualizationNode : ITypeNode
	{
		/// <summary>The name of the referenced visualisation.</summary>
		string ReferencedVisualization { get; set; }
	}

	/// <summary>The type description of an element: the tree of its type nodes.</summary>
	public interface ITypeNodeTree
	{
		/// <summary>The nodes of the whole tree that carry the attribute.</summary>
		ITypeNode[] FindTypeNodesByAttribute(string stAttribute);

		/// <summary>All nodes of the tree.</summary>
		ITypeNode[] TypeNodes { get; }

		/// <summary>Lets the visitor visit the tree's root nodes.</summary>
		void Accept(ITypeNodeVisitor visitor);

		/// <summary>The name of the described type, the element's IEC type.</summary>
		string Name { get; }
	}

	/// <summary>A type node of a basic type, whose value is set directly.</summary>
	public interface IBasicTypeNode : ITypeNode
	{
		new object Value { get; set; }

		/// <summary>Whether the value may be an expression (then it is parsed as one), not only a constant.</summary>
		bool AcceptsExpression { get; }

		/// <summary>The names of the enumeration values the node's type offers; empty for a type that is no enumeration.</summary>
		string[] EnumValues { get; }
	}

	/// <summary>A basic type node that knows the enumeration its type is.</summary>
	public interface IBasicTypeNode3 : IBasicTypeNode2
	{
		/// <summary>The enumeration of the node's type, or null where the type is no enumeration.</summary>
		object EnumInfo { get; }
	}

	/// <summary>A type node of a structure, whose values are its children's.</summary>
	public interface IStructuredTypeNode : ITypeNode
	{
		/// <summary>Whether the structure is an animation block (its instance drives an animation).</summary>
		bool IsAnimationFb { get; }
	}

	/// <summary>A type node of a pointer; code generation declares an instance it points to.</summary>
	public interface IPointerTypeNode : ITypeNode
	{
		/// <summary>Whether the pointer points to an animation block.</summary>
		bool IsPointerToAnimation { get; }
	}

	/// <summary>A type node of an array whose length is its number of children.</summary>
	public interface IDynamicArrayNode : ITypeNode
	{
	}

	/// <summary>A type node of an array; its children are the array's elements.</summary>
	public interface IArrayTypeNode : ITypeNode
	{
		/// <summary>The array's lower bound.</summary>
		int LowerBound { get; }

		/// <summary>The array's upper bound.</summary>
		int UpperBound { get; }
	}

	/// <summary>A type node whose name can be shown in the user's language, from the texts of the library that declares it.</summary>
	public interface ITypeNode3 : ITypeNode
	{
		/// <summary>Computes the node's CRC id anew from its path with the prefix in front (a sub-element's instance name).</summary>
		void UpdateCRCIdNumberWithPrefix(string stPrefix);

		/// <summary>Whether the name is looked up in the library's texts.</summary>
		bool IsLocalizable { get; }

		/// <summary>The library whose texts hold the node's name and description.</summary>
		string LibraryId { get; }

		/// <summary>The id of the node's name among the library's texts.</summary>
		string DisplayTextId { get; }
	}

	/// <summary>A type node with a description shown beside its name.</summary>
	public interface INodeWithDescription
	{
		/// <summary>Whether the node shows its parent's description instead of its own.</summary>
		bool UseParentDescription { get; }

		/// <summary>The id of the description among the library's texts.</summary>
		string DescriptionTextId { get; }
	}

	/// <summary>Visits the type nodes of an element, one visit per kind of node.</summary>
	public interface ITypeNodeVisitor
	{
		void visit(IStructuredTypeNode node);

		void visit(IArrayTypeNode node);

		void visit(IPointerTypeNode node);

		void visit(IBasicTypeNode node);

		void visit(IDynamicArrayNode node);

		void visit(IVisualizationNode node);
	}

	/// <summary>A basic type node that carries flags: how its value is handed to a frame or dialog.</summary>
	public interface IBasicTypeNode2 : IBasicTypeNode
	{
		BasicTypeNodeFlags Flags { get; }

		bool HasFlag(BasicTypeNodeFlags flag);
	}

	/// <summary>How the value of a basic type node is used, one bit each.</summary>
	[System.Flags]
	public enum BasicTypeNodeFlags
	{
		None = 0,
		/// <summary>The value is a template filled in where the visualisation is used.</summary>
		Template = 1,
		/// <summary>The value is a symbolic expression (an in-out storage parameter).</summary>
		SymbolicExpression = 2,
		InputProperty = 4,
		OutputProperty = 8,
		/// <summary>The value is not taken over by the frame parameters method.</summary>
		IgnoreValueInFrameParametersMethod = 16,
		/// <summary>An optional visualisation parameter whose assignment sets a flag (it is passed as an event list).</summary>
		OptionalWithFlag = 32,
		/// <summary>An optional visualisation parameter without a flag (passed as an in-out).</summary>
		OptionalWithoutFlag = 64,
		/// <summary>An optional parameter with a flag, nested in a structured parameter.</summary>
		OptionalWithFlagNested = 128
	}

	/// <summary>A structured type node whose children's values it also holds as one value (a list in their order, e.g. a font's name, size and style).</summary>
	public interface IStructuredTypeNodeHasValue : IStructuredTypeNode
	{
	}
}
