namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// One node of the element list: an element of the visualisation, its parent node and its children (written from its
	/// callers, the visualisation editor, which builds the nodes from its elements and selects the elements of the nodes the
	/// list hands back).
	/// </summary>
	public interface IVisualElemListNode
	{
		/// <summary>Whether the node's element is selected.</summary>
		bool Selected { get; set; }

		/// <summary>The node of the group the element is nested in; null for an element of the visualisation itself.</summary>
		IVisualElemListNode ParentNode { get; set; }

		/// <summary>Adds the node of an element nested in this node's element.</summary>
		void AppendChild(IVisualElemListNode node);

		/// <summary>What the list shows of the node's element.</summary>
		IVisualElemListItem Item { get; set; }
	}
}
