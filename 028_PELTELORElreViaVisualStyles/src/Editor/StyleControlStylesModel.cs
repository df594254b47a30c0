using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.VisualStyles.Editor
{
	internal enum ModelType
	{
		/// <summary>Entries nest by the dot separated tokens of their names.</summary>
		CompressedStyles,

		/// <summary>One row per entry, under its full name.</summary>
		FlatStyles
	}

	internal enum StyleControlPageType
	{
		General,
		StyleEntries,
		Strings
	}

	/// <summary>
	/// A node of the tree the entries form by their name tokens.
	/// </summary>
	internal interface IStyleEntriesTreeNode : IEnumerable<IStyleEntriesTreeNode>
	{
		string NodeName { get; }
		StyleDataEntry Entry { get; }
		void SetNameToken(string value, int index);
	}

	internal abstract class StyleEntriesHierarchicalNodeBase : IStyleEntriesTreeNode
	{
		protected readonly List<IStyleEntriesTreeNode> _children = new List<IStyleEntriesTreeNode>();

		internal List<IStyleEntriesTreeNode> Children => _children;

		public abstract string NodeName { get; }
		public abstract StyleDataEntry Entry { get; }
		public abstract void SetNameToken(string value, int index);

		public IEnumerator<IStyleEntriesTreeNode> GetEnumerator() => _children.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>
	/// The page views and their commands: each is a control on one tab of the <see cref="StyleControl"/>.
	/// </summary>
	internal interface IStyleModelDisplayControl
	{
		void SetModel(StyleModel model);
		bool CanExecuteStandardCommand(Guid commandGuid);
		void ExecuteStandardCommand(Guid commandGuid);
		void BeginUpdate();
		void EndUpdate();
		void ExecuteOptionalDeferredActions();
	}

	internal interface IStyleModelDisplayControlNotifyInformationalProfileChange
	{
		void OnInformationalProfileChanged();
	}

	/// <summary>
	/// The standard commands the style control carries out, by GUID.
	/// </summary>
	internal static class Guids
	{
		internal static readonly Guid EditUndo = new Guid("{9ECCAF22-3293-4165-943E-88C2C40B4A58}");
		internal static readonly Guid EditRedo = new Guid("{871B29A1-9E9F-47f9-A5CE-D56C40976743}");
		internal static readonly Guid EditCut = new Guid("{586FB001-60CA-4dd1-A2F9-F9319EE13C95}");
		internal static readonly Guid EditCopy = new Guid("{E76B8E0B-9247-41e7-93D5-80FE36AF9449}");
		internal static readonly Guid EditPaste = new Guid("{73A7678B-2707-44f6-963B-8A4B3C05A331}");
		internal static readonly Guid EditDelete = new Guid("{C5AAECF0-F55A-4864-871E-4584D1CCC9AF}");
		internal static readonly Guid StyleAddChild = new Guid("{8745DA4E-1F85-49A4-925A-286458F7ACD1}");
		internal static readonly Guid StyleAddSibling = new Guid("{5630E871-17B0-4F5B-8798-C20E949C2585}");
		internal static readonly Guid StyleMoveDown = new Guid("{9F79831F-24E1-4C5C-8D4C-A404B3606F3C}");
		internal static readonly Guid StyleMoveUp = new Guid("{536BECF2-EA64-40BD-9826-5DD7D68200D2}");
		internal static readonly Guid StyleSortOrder = new Guid("{417A33AA-6326-4269-AE2C-C0ECFC8E4076}");
		internal static readonly Guid LocalizationAddLanguage = new Guid("{BFA67012-96BB-4FB9-8F26-BD3B80509EAE}");
		internal static readonly Guid LocalizationRemoveLanguage = new Guid("{3474D485-F69E-4861-BCC2-347C8EE0EC89}");
		internal static readonly Guid LocalizationRenameLanguage = new Guid("{063FF5B3-9AAC-4CFB-A619-24C360877F58}");
	}

	/// <summary>
	/// Settings of the style editor kept for the session.
	/// </summary>
	internal static class EditorOptions
	{
		internal static int LastSelectedTabIndex { get; set; } = -1;
	}

	/// <summary>
	/// The types of an entry that can be switched among each other in the type column.
	/// </summary>
	internal static class SpecialTypeStyleEntriesHelper
	{
		private static readonly VisualizationStyleEntryType[] s_types =
		{
			VisualizationStyleEntryType.Boolean, VisualizationStyleEntryType.Int, VisualizationStyleEntryType.Double, VisualizationStyleEntryType.String
		};

		internal static bool IsSpecialType(VisualizationStyleEntryType type) => Array.IndexOf(s_types, type) >= 0;

		internal static int IndexFromType(VisualizationStyleEntryType type) => Array.IndexOf(s_types, type);

		internal static VisualizationStyleEntryType TypeFromIndex(int nIndex) => s_types[nIndex];
	}

	/// <summary>
	/// The attributes of an entry are "key=value" pairs separated by ';'. The hide-control attribute is shown as an
	/// index: 0 visible, 1 hidden.
	/// </summary>
	internal static class StyleAttributesHelper
	{
		internal const string HIDE_CONTROL = "HideControl";

		internal static int HideControlValueFromAttributes(string stAttributes)
		{
			return Split(stAttributes).Any(a => a == HIDE_CONTROL + "=true") ? 1 : 0;
		}

		internal static string AttributeValuesFromHideControlIndex(int nIndex, string stAttributes)
		{
			List<string> attributes = Split(stAttributes).Where(a => !a.StartsWith(HIDE_CONTROL + "=")).ToList();
			if (nIndex == 1)
				attributes.Add(HIDE_CONTROL + "=true");
			return string.Join(";", attributes);
		}

		private static IEnumerable<string> Split(string stAttributes) => (stAttributes ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim());
	}

	internal static class Utilities
	{
		/// <summary>Whether the path lies in or below the root folder.</summary>
		internal static bool IsRelativePathBelow(string stRoot, string stPath)
		{
			string stFullRoot = Path.GetFullPath(stRoot).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(stPath).StartsWith(stFullRoot, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>
	/// Images of the entries, loaded once per file path; a file that cannot be read gives null.
	/// </summary>
	internal class ImagesCache
	{
		private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>();

		internal Image this[string stPath]
		{
			get
			{
				Image image;
				if (!_images.TryGetValue(stPath ?? string.Empty, out image))
				{
					try
					{
						image = File.Exists(stPath) ? Image.FromFile(stPath) : null;
					}
					catch (Exception)
					{
						image = null;
					}
					_images[stPath ?? string.Empty] = image;
				}
				return image;
			}
		}
	}

	/// <summary>
	/// The invisible root of the entries table.
	/// </summary>
	internal class StyleControlRootNode : StyleControlNodeBase
	{
		internal StyleControlRootNode(StyleControlStylesModel model) : base(model) { }

		public override object GetValue(int nColumnIndex) => string.Empty;
	}

	/// <summary>
	/// The table model of the style entries page. It is rebuilt from the style data after each change; edits made in
	/// its nodes become undoable actions of the style control.
	/// </summary>
	internal class StyleControlStylesModel : ITreeTableModel
	{
		private static readonly string[] s_columns = { "Name", "Value", "Type", "Attributes", "Used by", "Comment" };

		private readonly StyleControl _control;
		private readonly StyleModel _styleModel;
		private readonly ImagesCache _imagesCache = new ImagesCache();
		private StyleControlRootNode _sentinel;
		private long _lNextId;
		private bool _bBuilding;

		internal StyleControlStylesModel(StyleControl control, StyleModel styleModel, ModelType type)
		{
			_control = control;
			_styleModel = styleModel;
			ModelType = type;
			Rebuild();
		}

		public event TreeTableModelEventHandler NodesInserted;
		public event TreeTableModelEventHandler NodesRemoved;
		public event TreeTableModelEventHandler NodesChanged;
		public event EventHandler StructureChanged;

		internal ModelType ModelType { get; }
		internal bool ReadOnly => _styleModel.ReadOnly;
		internal string OptionalStyleFilePath => _styleModel.DataModel.OptionalStyleFilePath;
		internal ImagesCache ImagesCache => _imagesCache;
		internal StyleDataModel DataModel => _styleModel.DataModel;

		public int ColumnCount => s_columns.Length;
		public ITreeTableNode Sentinel => _sentinel;
		public string GetColumnName(int nColumnIndex) => s_columns[nColumnIndex];

		internal long UniqueId() => ++_lNextId;

		internal void RaiseInserted(TreeTableModelEventArgs e)
		{
			if (!_bBuilding)
				NodesInserted?.Invoke(this, e);
		}

		internal void RaiseRemoved(TreeTableModelEventArgs e)
		{
			if (!_bBuilding)
				NodesRemoved?.Invoke(this, e);
		}

		/// <summary>The visualisation elements of the informational profile that use an entry; no element
		/// descriptions are installed with this editor, so none is named.</summary>
		internal string GetUsingElementsString(string stEntryName) => string.Empty;

		/// <summary>Builds the table anew from the style data.</summary>
		internal void Rebuild()
		{
			_bBuilding = true;
			try
			{
				_sentinel = new StyleControlRootNode(this);
				if (ModelType == ModelType.FlatStyles)
				{
					foreach (StyleDataEntry entry in DataModel.Entries)
						_sentinel.AddChild(new StyleControlStylesNode(this, entry));
				}
				else
				{
					StyleVirtualEntriesTreeNode root = new StyleVirtualEntriesTreeNode(string.Empty);
					foreach (StyleDataEntry entry in DataModel.Entries)
						AddToTree(root, new TokenizedEntry(entry));
					foreach (IStyleEntriesTreeNode child in root)
						_sentinel.AddChild(new StyleControlStylesNode(this, child));
				}
			}
			finally
			{
				_bBuilding = false;
			}
			StructureChanged?.Invoke(this, EventArgs.Empty);
		}

		private static void AddToTree(StyleEntriesHierarchicalNodeBase root, TokenizedEntry entry)
		{
			StyleEntriesHierarchicalNodeBase parent = root;
			for (int i = 0; i < entry.TokenCount; i++)
			{
				string stToken = entry.GetToken(i);
				int nIndex = parent.Children.FindIndex(c => c.NodeName == stToken);
				bool bLast = i == entry.TokenCount - 1;
				if (bLast)
				{
					StyleEntriesTreeNode node = new StyleEntriesTreeNode(entry);
					if (nIndex >= 0 && parent.Children[nIndex].Entry == null)
					{
						// an earlier, longer name made a group of this name: the entry takes its place and its children
						node.Children.AddRange(((StyleEntriesHierarchicalNodeBase)parent.Children[nIndex]).Children);
						parent.Children[nIndex] = node;
					}
					else
					{
						parent.Children.Add(node);
					}
				}
				else if (nIndex >= 0)
				{
					parent = (StyleEntriesHierarchicalNodeBase)parent.Children[nIndex];
				}
				else
				{
					StyleVirtualEntriesTreeNode group = new StyleVirtualEntriesTreeNode(stToken);
					parent.Children.Add(group);
					parent = group;
				}
			}
		}

		/// <summary>The entries shown in the node and below it.</summary>
		internal static List<StyleDataEntry> EntriesOf(StyleControlStylesNode node)
		{
			List<StyleDataEntry> entries = new List<StyleDataEntry>();
			if (node.StyleEntry != null)
				entries.Add(node.StyleEntry);
			for (int i = 0; i < node.ChildCount; i++)
				entries.AddRange(EntriesOf((StyleControlStylesNode)node.GetChild(i)));
			return entries;
		}

		internal void RaiseNameChanged(StyleControlStylesNode node, int nTokenIndex, string stValue)
		{
			List<StyleDataEntry> entries = EntriesOf(node).Where(e => !e.FromBaseStyle).ToList();
			List<string> oldNames = entries.Select(e => e.Name).ToList();
			List<string> newNames = entries.Select(e =>
			{
				if (ModelType == ModelType.FlatStyles)
					return stValue;
				string[] tokens = e.Name.Split('.');
				tokens[nTokenIndex] = stValue;
				return string.Join(".", tokens);
			}).ToList();
			_control.PerformUndoAction(new StyleAction(DataModel, "Rename",
				() => { for (int i = 0; i < entries.Count; i++) entries[i].Name = newNames[i]; },
				() => { for (int i = 0; i < entries.Count; i++) entries[i].Name = oldNames[i]; }));
		}

		/// <summary>Setting the value of an entry of the base style makes it an entry of this style.</summary>
		internal void RaiseValueChanged(StyleControlStylesNode node, object newValue)
		{
			StyleDataEntry entry = node.StyleEntry;
			object oldValue = entry.Value;
			bool bOldFromBase = entry.FromBaseStyle;
			_control.PerformUndoAction(new StyleAction(DataModel, "Change value",
				() => { entry.Value = newValue; entry.FromBaseStyle = false; },
				() => { entry.Value = oldValue; entry.FromBaseStyle = bOldFromBase; }));
		}

		/// <summary>The value is kept where it converts to the new type, else it starts anew.</summary>
		internal void RaiseTypeChanged(StyleControlStylesNode node, VisualizationStyleEntryType newType)
		{
			StyleDataEntry entry = node.StyleEntry;
			VisualizationStyleEntryType oldType = entry.Type;
			object oldValue = entry.Value;
			object newValue;
			try
			{
				newValue = StylesParser.ParseValue(newType, StylesParser.FormatValue(oldType, oldValue), null);
			}
			catch (VisualStylesException)
			{
				newValue = StyleDataEntry.DefaultValue(newType);
			}
			_control.PerformUndoAction(new StyleAction(DataModel, "Change type",
				() => { entry.Type = newType; entry.Value = newValue; },
				() => { entry.Type = oldType; entry.Value = oldValue; }));
		}

		internal void RaiseAttributesChanged(StyleControlStylesNode node, string stAttributes)
		{
			StyleDataEntry entry = node.StyleEntry;
			_control.PerformUndoAction(StyleAction.SetValue(DataModel, "Change attributes", () => entry.Attributes, v => entry.Attributes = v, stAttributes));
		}

		internal void RaiseCommentChanged(StyleControlStylesNode node, string stComment)
		{
			StyleDataEntry entry = node.StyleEntry;
			_control.PerformUndoAction(StyleAction.SetValue(DataModel, "Change comment", () => entry.Comment, v => entry.Comment = v, stComment));
		}
	}
}
