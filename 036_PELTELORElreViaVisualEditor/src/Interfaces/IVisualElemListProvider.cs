using System;
using System.Collections;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// What the element list shows of a visualisation editor: its elements as list nodes, the icons of the element types,
	/// and the selection the list hands back (written from the visualisation editor, which implements it, and the compound
	/// editor, which hands the editor to the element list).
	/// </summary>
	public interface IVisualElemListProvider
	{
		/// <summary>The editor's elements as nodes (nested elements as children of their group's node).</summary>
		IVisualElemListNode[] VisualElemListNodes { get; }

		/// <summary>The small icons of the element types, by the translated type name.</summary>
		Hashtable ImageHashtable { get; }

		/// <summary>Selects the elements of the nodes in the editor (null leaves the selection as it is).</summary>
		void ChangeSelection(IVisualElemListNode[] selectedNodes);

		/// <summary>Raised when the editor's elements changed, so the list reads its nodes again.</summary>
		event EventHandler VisualElemListUpdate;
	}
}
