/*
 * Builds and edits the rows of a tree table of style entries. StyleControlNodeBase holds each
 * row's parent link, its child list and an id taken from the shared model, and it reports each
 * insert and removal back to that model. StyleControlStylesNode wraps one entries-tree node: when
 * given an entries tree it wraps each child in turn, so the table subtree has the same shape. Its
 * GetValue reads the six columns straight from the wrapped entry, while SetValue checks and
 * converts the edited value and passes it to one of the model's Raise methods rather than writing
 * to the entry. Category rows show only a title and cannot be edited.
 */
#region ***** Using *****

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PELTELOR.ElreVia.Controls.Controls;

#endregion // Using

namespace PELTELOR.ElreVia.VisualStyles.Editor
{
	#region ///// StyleControlNodeBase /////

	/// <summary>
	/// Base for every row in the styles table. Child edits go through AddChild, InsertChild and
	/// RemoveAt so that the parent links and the model events stay in step with the child list.
	/// </summary>
	internal abstract class StyleControlNodeBase : ITreeTableNode
	{
		#region ***** Fields *****

		/// <summary>
		/// Set by the new parent's AddChild or InsertChild and cleared by RemoveAt. It is null for
		/// a root row or a row that has been detached.
		/// </summary>
		private StyleControlNodeBase _parent;
		/// <summary>
		/// One model is shared by every row of a tree. It hands out the ids and receives the
		/// structural and value-change notifications.
		/// </summary>
		private StyleControlStylesModel _model;
		private long _lNodeId;
		/// <summary>
		/// Typed as ITreeTableNode, but AddChild and InsertChild only ever add StyleControlNodeBase
		/// instances.
		/// </summary>
		private List<ITreeTableNode> _children = new List<ITreeTableNode>();

		#endregion // Fields

		#region ***** Constructor *****

		/// <summary>
		/// Creates a StyleControlNodeBase for the specified model.
		/// </summary>
		/// <param name="model"></param>
		public StyleControlNodeBase(StyleControlStylesModel model)
		{
			this._model = model;
			// The id is drawn from the model once, at construction. The NodeId setter can replace
			// it later.
			this._lNodeId = model.UniqueId();
		}

		#endregion // Constructor

		#region ***** Methods *****

		/// <summary>
		/// Appends the specified node to the children of this node.
		/// </summary>
		/// <param name="node"></param>
		internal void AddChild(StyleControlNodeBase node)
		{
			if (node == null)
				throw new ArgumentNullException("node");

			// The parent link is set before the model is notified, so the new child's Parent is
			// already valid when RaiseInserted runs.
			node._parent = this;
			this._children.Add(node);

			// The event carries the index of the appended child. With two children already
			// present, the new one is reported at index 2 (Count 3 minus 1).
			this._model.RaiseInserted(new TreeTableModelEventArgs(this, this._children.Count - 1, node));
		}

		/// <summary>
		/// Inserts the specified node into the tree.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="node"></param>
		internal void InsertChild(int index, StyleControlNodeBase node)
		{
			if (node == null)
				throw new ArgumentNullException("node");

			node._parent = this;
			// List.Insert accepts an index from 0 to ChildCount inclusive, and ChildCount appends.
			// Any other index throws ArgumentOutOfRangeException.
			this._children.Insert(index, node);

			this._model.RaiseInserted(new TreeTableModelEventArgs(this, index, node));
		}

		/// <summary>
		/// Removes the node at the specified index.
		/// </summary>
		/// <param name="index"></param>
		internal void RemoveAt(int index)
		{
			// GetChild validates the index and throws before anything is removed. The child is
			// fetched first so the removal event can still carry it once the list no longer holds
			// it.
			ITreeTableNode nodeRemoved = this.GetChild(index);

			this._children.RemoveAt(index);
			StyleControlNodeBase node = nodeRemoved as StyleControlNodeBase;
			if (node != null)
			{
				// The back link is cleared only when the removed child is a StyleControlNodeBase.
				node._parent = null;
			}

			// The event reports the index the child had before it was removed.
			this._model.RaiseRemoved(new TreeTableModelEventArgs(this, index, nodeRemoved));
		}

		#endregion // Methods

		#region ***** Properties *****

		#region ///// Properties /////

		/// <summary>
		/// Gets/sets the nodes ID.
		/// </summary>
		internal long NodeId
		{
			get
			{
				return this._lNodeId;
			}
			set
			{
				this._lNodeId = value;
			}
		}

		/// <summary>
		/// Gets the nodes parent node.
		/// </summary>
		internal StyleControlNodeBase _Parent
		{
			// This is the same link as Parent, but typed as StyleControlNodeBase so callers need
			// no cast.
			get
			{
				return this._parent;
			}
		}

		/// <summary>
		/// Gets the style control model.
		/// </summary>
		protected StyleControlStylesModel Model
		{
			get
			{
				return this._model;
			}
		}

		#endregion // Properties

		#endregion // Properties


		#region ///// ITreeTableNode Support /////

		/// <summary>
		/// Gets the value of the specified column.
		/// </summary>
		/// <param name="nColumnIndex"></param>
		/// <returns></returns>
		public abstract object GetValue(int nColumnIndex);

		/// <summary>
		/// Gets the number of child nodes.
		/// </summary>
		public int ChildCount
		{
			get
			{
				return this._children.Count;
			}
		}

		/// <summary>
		/// Gets the child node at the specified index.
		/// </summary>
		/// <param name="nIndex"></param>
		/// <returns></returns>
		public ITreeTableNode GetChild(int nIndex)
		{
			if (nIndex < 0 || nIndex >= this._children.Count)
				throw new ArgumentOutOfRangeException("nIndex");

			return this._children[nIndex];
		}

		/// <summary>
		/// Gets the index of the specified node.
		/// </summary>
		///
		/// <param name="node">
		/// a node which is a child node of this node
		/// </param>
		///
		/// <returns>
		/// the index of the specified node
		/// </returns>
		public int GetIndex(ITreeTableNode node)
		{
			// Returns -1 when the node is not a direct child of this row.
			return this._children.IndexOf(node);
		}

		/// <summary>
		/// Gets whether or not this node has children.
		/// </summary>
		public bool HasChildren
		{
			get
			{
				return this.ChildCount > 0;
			}
		}

		/// <summary>
		/// Checks whether the node's value is editable.
		/// </summary>
		///
		/// <param name="nColumnIndex">
		/// the column within the node to check
		/// </param>
		///
		/// <returns>
		/// whether column is editable
		/// </returns>
		public virtual bool IsEditable(int nColumnIndex)
		{
			// Rows are read-only by default. Subclasses override this together with SetValue.
			return false;
		}

		/// <summary>
		/// Gets the nodes parent node.
		/// </summary>
		public ITreeTableNode Parent
		{
			get
			{
				return this._parent;
			}
		}

		/// <summary>
		/// Sets a value.
		/// </summary>
		///
		/// <param name="nColumnIndex">
		/// the column index of the value to set
		/// </param>
		/// <param name="value">
		/// the new value
		/// </param>
		public virtual void SetValue(int nColumnIndex, object value)
		{
			// The default SetValue always throws, which matches IsEditable returning false for
			// every column.
			throw new InvalidOperationException("Tried to modify a readonly node");
		}

		/// <summary>
		/// Swaps 2 child nodes.
		/// </summary>
		///
		/// <param name="nIndex1">
		/// The index of the first child node.
		/// </param>
		/// <param name="nIndex2">
		/// The index of the second child node.
		/// </param>
		public void SwapChildren(int nIndex1, int nIndex2)
		{
			// Both indexes are checked before any change is made, and equal indexes leave the list
			// as it was. Unlike the other child edits, a swap raises no model event and leaves the
			// parent links untouched.
			if (nIndex1 < 0 || nIndex1 >= this._children.Count)
				throw new ArgumentOutOfRangeException("nIndex1");

			if (nIndex2 < 0 || nIndex2 >= this._children.Count)
				throw new ArgumentOutOfRangeException("nIndex2");

			ITreeTableNode tmp = this._children[nIndex1];
			this._children[nIndex1] = this._children[nIndex2];
			this._children[nIndex2] = tmp;
		}

		#endregion // ITreeTableNode Support
	}

	#endregion // StyleControlNodeBase

	#region ///// StyleControlStylesNode /////

	/// <summary>
	/// A row that wraps one IStyleEntriesTreeNode. That node is either a node from an entries tree,
	/// whose subtree is mirrored as child rows, or a single data entry wrapped according to the
	/// model type.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("StyleControlStylesNode: {_entriesNode.NodeName}, ChildCount: {_children.Count}")]
	internal class StyleControlStylesNode : StyleControlNodeBase
	{
		#region ///// Own Members /////

		/// <summary>
		/// Column indexes shared by GetValue, IsEditable, SetValue and the category row. Any other
		/// index throws in this class.
		/// </summary>
		internal const int NAME_COLUMN = 0;
		internal const int VALUE_COLUMN = 1;
		internal const int TYPE_COLUMN = 2;
		internal const int ATTRIBUTES_COLUMN = 3;
		internal const int USED_BY_COLUMN = 4;
		internal const int COMMENT_COLUMN = 5;

		/// <summary>
		/// Supplies the row's name and entry. Its Entry is null for nodes that only group children,
		/// such as virtual or sentinel entries nodes.
		/// </summary>
		private IStyleEntriesTreeNode _entriesNode;

		#region ///// Constructor /////

		/// <summary>
		/// Creates a StyleControlTreeNode child node from the specified tree node.
		/// </summary>
		///
		/// <param name="treeNode">
		/// TreeNode referenced by this table tree node.
		/// </param>
		public StyleControlStylesNode(StyleControlStylesModel model, IStyleEntriesTreeNode treeNode)
			: base(model)
		{
			if (treeNode == null)
				throw new ArgumentNullException("treeNode");

			this._entriesNode = treeNode;

			// Each child of the entries tree is wrapped recursively and appended with AddChild.
			// The model therefore receives one insert event per descendant while the tree is being
			// built.
			foreach (IStyleEntriesTreeNode childNode in treeNode)
			{
				this.AddChild(new StyleControlStylesNode(model, childNode));
			}

		}

		public StyleControlStylesNode(StyleControlStylesModel model, StyleDataEntry dataEntry)
			: base(model)
		{
			if (dataEntry == null)
				throw new ArgumentNullException("dataEntry");

			// Compressed-style models get a tokenized node, which is named by its last token. Any
			// other model type gets a flat node, which is named by the whole entry name and has no
			// children.
			if (this.Model.ModelType == ModelType.CompressedStyles)
				this._entriesNode = new StyleEntriesTreeNode(new TokenizedEntry(dataEntry));
			else
				this._entriesNode = new StyleFlatEntriesNode(dataEntry);
		}

		#endregion // Constructor

		#endregion // Own Members

		#region ///// Properties /////

		public StyleDataEntry StyleEntry
		{
			get
			{
				// Null for rows without their own entry. Most column logic branches on this.
				return this._entriesNode.Entry;
			}
		}

		internal string Name
		{
			get
			{
				return this._entriesNode.NodeName;
			}
		}

		/// <summary>
		/// Sets the name of the element the node represents.
		/// </summary>
		/// <param name="value">
		/// The new name.
		/// </param>
		/// <param name="iIndex"></param>
		internal void SetNameToken(string value, int iIndex)
		{
			// The flat and virtual nodes ignore iIndex and replace the whole name, while a
			// tokenized node changes only the token at iIndex.
			this._entriesNode.SetNameToken(value, iIndex);
		}

		#endregion // Properties


		#region ///// ITreeTableNode Support /////

		public override object GetValue(int nColumnIndex)
		{
			switch (nColumnIndex)
			{
				case NAME_COLUMN:
					return this._entriesNode.NodeName;

				case VALUE_COLUMN:
					// Rows without an entry fall through to the empty string at the end of this
					// case.
					if (this.StyleEntry != null)
					{
						switch (this.StyleEntry.Type)
						{
							case VisualizationStyleEntryType.Boolean:
							case VisualizationStyleEntryType.Double:
							case VisualizationStyleEntryType.Int:
							case VisualizationStyleEntryType.String:
								return this.StyleEntry.Value;

							case VisualizationStyleEntryType.Image:
								{
									// The text shown prefers the relative path when the image is a
									// VisualizationStyleImage whose RelativePath differs from
									// ImageFilePath. For example, ImageFilePath "styles/img/a.png"
									// with RelativePath "img/a.png" is shown as "img/a.png", while
									// the cache is still looked up by ImageFilePath.
									IVisualizationStyleImage image = (IVisualizationStyleImage)this.StyleEntry.Value;
									VisualizationStyleImage valueOfTypeImage = image as VisualizationStyleImage;
									string imgFilePath = image.ImageFilePath;
									if (valueOfTypeImage != null && valueOfTypeImage.RelativePath != imgFilePath)
									{
										imgFilePath = valueOfTypeImage.RelativePath;
									}
									return new MyIconLabelCellData(this.Model.ImagesCache[image.ImageFilePath], imgFilePath);
								}

							case VisualizationStyleEntryType.Font:
								IVisualizationStyleFont font = (IVisualizationStyleFont)this.StyleEntry.Value;
								// Fonts are shown in black and converted to point units for
								// display. SetValue converts them back to pixels.
								return new ColorFont(Color.Black, AssureFontOfType(font.CreateFont(), GraphicsUnit.Point));
						}

						// Entry types not listed above are returned as the raw value.
						return this.StyleEntry.Value;
					}
					return string.Empty;

				case TYPE_COLUMN:
					// Only special entry types show a type index; every other entry, and every row
					// without an entry, shows an empty string.
					if (this.StyleEntry != null)
						if (SpecialTypeStyleEntriesHelper.IsSpecialType(this.StyleEntry.Type))
							return SpecialTypeStyleEntriesHelper.IndexFromType(this.StyleEntry.Type);

					return string.Empty;

				case ATTRIBUTES_COLUMN:
					if (this.StyleEntry != null)
						return StyleAttributesHelper.HideControlValueFromAttributes(this.StyleEntry.Attributes);

					return string.Empty;

				case USED_BY_COLUMN:
					if (this.StyleEntry != null)
						return this.Model.GetUsingElementsString(this.StyleEntry.Name);
					else
						return string.Empty;

				case COMMENT_COLUMN:
					if (this.StyleEntry != null)
						return this.StyleEntry.Comment;

					return string.Empty;

				default:
					throw new InvalidOperationException(string.Format("Access to column {0} not allowed", nColumnIndex));
			}
		}

		public override bool IsEditable(int nColumnIndex)
		{
			// A read-only model disables every column. This includes unknown column indexes, which
			// return false here instead of throwing.
			if (this.Model.ReadOnly)
				return false;
			switch (nColumnIndex)
			{
				case StyleControlStylesNode.NAME_COLUMN:
					if (this.StyleEntry == null)
					{
						// A grouping row's name is editable only if at least one descendant entry
						// does not come from the base style.
						return this.ContainsOnlyBaseChildren() == false;
					}
					else
					{
						// Entries inherited from the base style keep their names.
						return this.StyleEntry.FromBaseStyle == false;
					}

				case StyleControlStylesNode.VALUE_COLUMN:
					if (this.StyleEntry == null)
					{
						return false;
					}
					else
					{
						return true;
					}

				case StyleControlStylesNode.TYPE_COLUMN:
					// The type can be changed only for special entry types, the same ones for
					// which GetValue shows an index.
					return (this.StyleEntry != null) && (SpecialTypeStyleEntriesHelper.IsSpecialType(this.StyleEntry.Type));

				case StyleControlStylesNode.ATTRIBUTES_COLUMN:
					return this.StyleEntry != null;

				case StyleControlStylesNode.COMMENT_COLUMN:
					return this.StyleEntry != null;

				case StyleControlStylesNode.USED_BY_COLUMN:
					return false;
			}
			// Reached only for an unknown column on a model that is not read-only.
			throw new InvalidOperationException(string.Format("Access to column {0} not allowed", nColumnIndex));
		}

		public override void SetValue(int nColumnIndex, object value)
		{
			switch (nColumnIndex)
			{
				case NAME_COLUMN:
					if (value == null)
						throw new ArgumentNullException("value");

					if (!(value is string))
						throw new InvalidOperationException("Tried to assign an unexpected type to a name in a node: " + value.GetType());

					// Passes TokenIndex so the new name refers to this row's level. A row whose
					// parent and grandparent are both styles rows passes 2.
					this.Model.RaiseNameChanged(this, this.TokenIndex, (string)value);
					break;

				case VALUE_COLUMN:
					if (this.StyleEntry == null)
						throw new InvalidOperationException("Tried to modify a readonly value in a node");
					if (value == null)
						throw new ArgumentNullException("value");

					object newValue = null;
					switch (this.StyleEntry.Type)
					{
						case VisualizationStyleEntryType.Boolean:
						case VisualizationStyleEntryType.Int:
						case VisualizationStyleEntryType.Double:
						case VisualizationStyleEntryType.String:
							// Simple types are passed on without a type check. The editor is
							// expected to supply a value of the right type.
							newValue = value;
							break;

						case VisualizationStyleEntryType.Font:
							{
								ColorFont colfont = value as ColorFont;
								if (colfont == null)
									throw new InvalidOperationException("Tried to assign an unexpected value to a font value in a node: " + value.GetType());
								if (colfont.Font == null)
									throw new ArgumentException("Tried to assign ColorFont without a font", "value");
								// The edited font is converted to pixels, and its size is then
								// truncated to int. For example, 12 pt becomes 16 px, and 10 pt
								// becomes 13.33 px, which is stored as 13.
								Font font = this.AssureFontOfType(colfont.Font, GraphicsUnit.Pixel);
								newValue = new VisualizationStyleFont(font.Name, (int)font.Size, font.Style);
							}
							break;

						case VisualizationStyleEntryType.Image:
							{
								string fileName = value.ToString();

								string strRelativePath = fileName;
								Uri uri = null;	// is not null only if value is uri
								// Relative or plain file names make the Uri constructor throw.
								// That exception is swallowed, and uri stays null.
								try
								{
									uri = new Uri(fileName);
								}
								catch
								{

								}

								// Paths are adjusted only when the model knows the style file's
								// location; otherwise fileName and the relative path stay as
								// typed.
								if (this.Model.OptionalStyleFilePath != null)
								{
									if (uri != null)
									{
										string root = System.IO.Path.GetDirectoryName(this.Model.OptionalStyleFilePath);
										if (Utilities.IsRelativePathBelow(root, uri.LocalPath))
										{
											// An absolute path below the style file's folder is
											// made relative by cutting off the root plus one
											// separator. For example, root "D:\styles" and
											// "D:\styles\img\a.png" give "img\a.png".
											strRelativePath = uri.LocalPath.Remove(0, root.Length + 1);
										}
									}
									else
									{
										// A name that is not a URI is resolved against the style
										// file's folder for fileName, while strRelativePath keeps
										// the text as entered.
										fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.Model.OptionalStyleFilePath), fileName);
									}
								}

								newValue = new VisualizationStyleImage(fileName, strRelativePath);
							}
							break;

						default:
							throw new InvalidOperationException("Assignment to type " + this.StyleEntry.Type + " not implemented");
					}
					// The entry itself is not changed here. The converted value is handed to the
					// model.
					this.Model.RaiseValueChanged(this, newValue);
					break;

				case TYPE_COLUMN:
					if (this.StyleEntry == null)
						throw new InvalidOperationException("Tried to modify a readonly type in a node");
					if (value == null)
						throw new ArgumentNullException("value");
					if (!(value is int))
						throw new InvalidOperationException("Tried to assign an unexpected type to a type in a node: " + value.GetType());

					// The editor's integer selection is mapped back to an entry type, the reverse
					// of IndexFromType in GetValue.
					this.Model.RaiseTypeChanged(this, SpecialTypeStyleEntriesHelper.TypeFromIndex((int)value));
					break;

				case ATTRIBUTES_COLUMN:
					if (this.StyleEntry == null)
						throw new InvalidOperationException("Tried to modify readonly attributes in a node");
					if (value == null)
						throw new ArgumentNullException("value");
					if (!(value is int))
						throw new InvalidOperationException("Tried to assign an unexpected type to attributes in a node: " + value.GetType());

					// The chosen hide-control index is combined with the entry's existing
					// attributes, so other attribute values are kept.
					this.Model.RaiseAttributesChanged(this, StyleAttributesHelper.AttributeValuesFromHideControlIndex((int)value, this.StyleEntry.Attributes));
					break;

				case COMMENT_COLUMN:
					if (this.StyleEntry == null)
						throw new InvalidOperationException("Tried to modify a readonly comment in a node");
					if (value == null)
						throw new ArgumentNullException("value");
					if (!(value is string))
						throw new InvalidOperationException("Tried to assign an unexpected type to a comment in a node: " + value.GetType());

					this.Model.RaiseCommentChanged(this, (string)value);
					break;

				default:
					throw new InvalidOperationException(string.Format("Access to column {0} not allowed", nColumnIndex));
			}
		}



		#endregion // ITreeTableNode Support


		/// <summary>
		/// Gets the depth of this node below the topmost styles node, used as its name token index.
		/// </summary>
		internal int TokenIndex
		{
			// Counts how many consecutive ancestors are styles rows. The count stops at a category
			// row or at the root, so a row directly under a category returns 0.
			get
			{
				int index = 0;
				ITreeTableNode stylesParent = this;
				while (stylesParent.Parent != null && stylesParent.Parent is StyleControlStylesNode)
				{
					stylesParent = stylesParent.Parent;
					++index;
				}
				return index;
			}
		}

		/// <summary>
		/// Returns whether this node doesn't contain any entries that are not based on a base entry. This is
		/// e.g. true for a color node that contains the elements (background=#ff000000, foreground=#ff000000).
		/// </summary>
		/// <returns></returns>
		internal bool ContainsOnlyBaseChildren()
		{
			// Depth-first check: it returns false as soon as any descendant has an entry not taken
			// from the base style. This row's own entry is not examined, and a row without
			// children returns true.
			for (int index = 0; index < this.ChildCount; index++)
			{
				StyleControlStylesNode child = this.GetChild(index) as StyleControlStylesNode;
				if ((child != null) && (child.ContainsOnlyBaseChildren() == false))
					return false;
				if ((child != null) && (child.StyleEntry != null) && !child.StyleEntry.FromBaseStyle)
					return false;

			}
			return true;
		}

		private Font AssureFontOfType(Font orgFont, GraphicsUnit requestedUnit)
		{
			// Only conversions between points and pixels are done, at a fixed 4/3 ratio, so 9 pt
			// becomes 12 px and 12 px becomes 9 pt. Other unit pairs return the font unchanged.
			if (orgFont.Unit == requestedUnit)
				return orgFont;
			if (orgFont.Unit == GraphicsUnit.Point && requestedUnit == GraphicsUnit.Pixel)
				return new Font(orgFont.Name, orgFont.Size * 4F / 3F, orgFont.Style, GraphicsUnit.Pixel);
			if (orgFont.Unit == GraphicsUnit.Pixel && requestedUnit == GraphicsUnit.Point)
				return new Font(orgFont.Name, orgFont.Size * 3F / 4F, orgFont.Style, GraphicsUnit.Point);
			return orgFont;
		}


	}

	#endregion // StyleControlStylesNode

	#region ///// MyIconLabelCellData /////

	/// <summary>
	/// Image cell data whose ToString returns the label, so any text rendering of the cell shows
	/// the path text.
	/// </summary>
	internal class MyIconLabelCellData : IconLabelTreeTableViewCellData
	{
		#region ***** Constructor *****

		internal MyIconLabelCellData(System.Drawing.Image image, string stText)
			: base(image, stText)
		{ }

		#endregion // Constructor

		#region ***** Methods *****

		public override string ToString()
		{
			// Label is the path text passed in by GetValue.
			return this.Label.ToString();
		}

		#endregion // Methods
	}

	#endregion // MyIconLabelCellData

	#region ///// StyleControlStylesCategoryNode /////

	/// <summary>
	/// A grouping row with a title and an entry type. It inherits the read-only IsEditable and the
	/// throwing SetValue from the base class.
	/// </summary>
	internal class StyleControlStylesCategoryNode : StyleControlNodeBase
	{
		#region ***** Fields *****

		private string _stText;
		private VisualizationStyleEntryType _type;

		#endregion // Fields

		#region ***** Constructor *****

		/// <summary>
		/// Creates a category node with the specified title and entry type.
		/// </summary>
		internal StyleControlStylesCategoryNode(StyleControlStylesModel model, string stTitle, VisualizationStyleEntryType type)
			: base(model)
		{
			this._stText = stTitle;
			this._type = type;
		}


		#endregion // Constructor

		#region ***** Properties *****

		internal string Category
		{
			get
			{
				return this._stText;
			}
		}

		internal VisualizationStyleEntryType CategoryType
		{
			get
			{
				return this._type;
			}
		}

		#endregion // Properties

		#region ***** Methods *****

		#region ITreeTableNode Support

		public override object GetValue(int nColumnIndex)
		{
			// Only the name column shows the title. Every other index, including unknown ones,
			// yields an empty string instead of throwing.
			switch (nColumnIndex)
			{
				case StyleControlStylesNode.NAME_COLUMN:
					return this._stText;

				default:
					return string.Empty;
			}
		}

		#endregion // ITreeTableNode Support

		#endregion // Methods
	}

	#endregion // StyleControlStylesCategoryNode
}
