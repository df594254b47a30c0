/*
 * Implements IStyleEntriesTreeNode, which StyleControlStylesNode wraps to get a row's name and
 * entry. The virtual node holds only a name and no entry, and the sentinel node has a fixed name
 * and ignores renames. The flat node wraps one StyleDataEntry, is named by it and has no children.
 * The tokenized node takes its entry from a TokenizedEntry and its name from that entry's last
 * token.
 */
#region ***** Using *****

using PELTELOR.ElreVia.Controls.Controls;

#endregion // Using

namespace PELTELOR.ElreVia.VisualStyles.Editor
{
	#region ///// StyleVirtualEntriesTreeNode /////

	/// <summary>
	/// Grouping node that exists only as a name. Its Entry is always null.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("EntriesTreeNode (virtual): {NodeName}, ChildCount: {_children.Count}")]
	internal class StyleVirtualEntriesTreeNode : StyleEntriesHierarchicalNodeBase, IStyleEntriesTreeNode
	{
		#region ***** Fields *****

		private string _token;

		#endregion // Fields

		#region ***** Constructor *****

		internal StyleVirtualEntriesTreeNode(string nodeName)
			: base()
		{
			this._token = nodeName;
		}

		#endregion // Constructor

		#region ***** Properties *****

		public override string NodeName
		{
			get
			{
				return this._token;
			}
		}

		public override StyleDataEntry Entry
		{
			get
			{
				return null;
			}
		}

		#endregion // Properties

		#region ***** Methods *****

		/// <summary>
		/// The index is ignored, and the whole stored name is replaced.
		/// </summary>
		public override void SetNameToken(string value, int index)
		{
			this._token = value;
		}

		#endregion // Methods
	}

	#endregion // StyleVirtualEntriesTreeNode

	#region ///// StyleEntriesSentinelNode /////

	/// <summary>
	/// Placeholder node with a fixed display name, a null entry and no rename effect.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("EntriesTreeNode SENTINEL")]
	internal class StyleEntriesSentinelNode : StyleEntriesHierarchicalNodeBase, IStyleEntriesTreeNode
	{
		#region ***** Properties *****

		public override string NodeName
		{
			get
			{
				return "<SENTINEL>";
			}
		}

		public override StyleDataEntry Entry
		{
			get
			{
				return null;
			}
		}

		#endregion // Properties

		#region ***** Methods *****

		public override void SetNameToken(string value, int index)
		{
		}

		#endregion // Methods
	}

	#endregion // StyleEntriesSentinelNode

	#region ///// StyleFlatEntriesNode /////

	/// <summary>
	/// Wraps a single entry without hierarchy. StyleControlStylesNode uses it for models that are
	/// not compressed.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("EntriesTreeNode (flat): {NodeName}")]
	internal class StyleFlatEntriesNode : IStyleEntriesTreeNode
	{
		#region ***** Fields *****

		private StyleDataEntry _entry;

		#endregion // Fields

		#region ***** Constructor *****

		internal StyleFlatEntriesNode(StyleDataEntry entry)
		{
			this._entry = entry;
		}

		#endregion // Constructor

		#region ***** Properties *****

		public string NodeName
		{
			get
			{
				// The whole entry name is used, not a token of it.
				return this._entry.Name;
			}
		}

		public StyleDataEntry Entry
		{
			get
			{
				return this._entry;
			}
		}

		#endregion // Properties

		#region ***** Methods *****

		public void SetNameToken(string value, int index)
		{
			// The index is ignored. The rename is written directly into the wrapped
			// StyleDataEntry, so anything else holding that entry sees the new name.
			this._entry.Name = value;
		}

		#region System.Collections.Generic.IEnumerable<IStyleEntriesTreeNode>

		public System.Collections.Generic.IEnumerator<IStyleEntriesTreeNode> GetEnumerator()
		{
			// Always empty, so the StyleControlStylesNode constructor adds no child rows for a
			// flat node.
			return new System.Collections.Generic.List<IStyleEntriesTreeNode>().GetEnumerator();
		}

		#endregion // System.Collections.Generic.IEnumerable<IStyleEntriesTreeNode>

		#region System.Collections.IEnumerable

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// The non-generic enumerator is empty as well.
			return new IStyleEntriesTreeNode[0].GetEnumerator();
		}

		#endregion // System.Collections.IEnumerable

		#endregion // Methods
	}

	#endregion // StyleFlatEntriesNode

	#region ///// StyleEntriesTreeNode /////

	[System.Diagnostics.DebuggerDisplay("EntriesTreeNode: {NodeName}, ChildCount: {_children.Count}")]
	internal class StyleEntriesTreeNode : StyleEntriesHierarchicalNodeBase, IStyleEntriesTreeNode
	{
		#region ***** Fields *****

		private TokenizedEntry _optEntry;

		#endregion // Fields

		#region ***** Constructor *****

		internal StyleEntriesTreeNode(TokenizedEntry entry)
			: base()
		{
			this._optEntry = entry;
		}

		#endregion // Constructor

		#region ***** Properties *****

		/// <summary>
		/// Takes its entry from the TokenizedEntry it was built with.
		/// </summary>
		public override StyleDataEntry Entry
		{
			get
			{
				return this._optEntry.StyleEntry;
			}
		}

		public override string NodeName
		{
			get
			{
				// The display name is the last token. For tokens "a", "b", "c", the name is "c".
				return this._optEntry.GetToken(this._optEntry.TokenCount - 1);
			}
		}

		#endregion // Properties

		#region ***** Methods *****

		public override void SetNameToken(string value, int iIndex)
		{
			// Only the token at iIndex changes. NodeName shows the change only when iIndex is the
			// last token.
			this._optEntry.SetToken(value, iIndex);
		}

		#endregion // Methods
	}

	#endregion // StyleEntriesTreeNode
}
