/*
 * Holds the editor pages for one style: general information, entries and localization. Each page
 * derives from StyleControlPageBase, which keeps the model and listens to the data's Changed
 * event. Edits are wrapped in StyleAction objects and handed to the style control through Perform.
 * Every redo or undo raises Changed, which rebuilds the page from the model unless a
 * BeginUpdate/EndUpdate bracket is open. Rebuilds lose the view state, so the entries page
 * remembers a dot path and the localization page remembers a language name to select again. Grid
 * and list edit callbacks defer their model changes with BeginInvoke until the control's own edit
 * has ended.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PELTELOR.ElreVia.Controls.Controls;
using VisuStylesRes = PELTELOR.ElreVia.VisualStyles.Resources.Strings;

namespace PELTELOR.ElreVia.VisualStyles.Editor
{
	/// <summary>
	/// Common part of the pages: the style control they belong to, the model and the update bracket. Changes of the
	/// data are shown at once, or when the outermost update ends.
	/// </summary>
	internal abstract class StyleControlPageBase : UserControl, IStyleModelDisplayControl
	{
		/// <summary>
		/// Nesting depth of BeginUpdate calls.
		/// </summary>
		private int _nUpdateCount;
		/// <summary>
		/// Set when the data changed while a rebuild could not run yet.
		/// </summary>
		private bool _bRefreshPending;

		protected StyleControlPageBase(StyleControl control)
		{
			StyleControl = control;
		}

		protected StyleControl StyleControl { get; }

		protected StyleModel Model { get; private set; }

		protected StyleDataModel Data => Model?.DataModel;

		protected bool ReadOnly => Model == null || Model.ReadOnly;

		/// <summary>
		/// Unsubscribes from the old data first, so a replaced model stops refreshing this page;
		/// the refresh here runs even inside an update bracket.
		/// </summary>
		public virtual void SetModel(StyleModel model)
		{
			if (Data != null)
				Data.Changed -= OnDataChanged;
			Model = model;
			if (Data != null)
				Data.Changed += OnDataChanged;
			RefreshFromModel();
		}

		public virtual bool CanExecuteStandardCommand(Guid commandGuid) => false;

		public virtual void ExecuteStandardCommand(Guid commandGuid)
		{
		}

		public void BeginUpdate()
		{
			_nUpdateCount++;
		}

		/// <summary>
		/// The count never drops below zero. Example: Begin, Begin, a change, End leaves count 1
		/// and no refresh; the next End brings it to 0 and rebuilds once.
		/// </summary>
		public void EndUpdate()
		{
			if (_nUpdateCount > 0)
				_nUpdateCount--;
			ExecuteOptionalDeferredActions();
		}

		public void ExecuteOptionalDeferredActions()
		{
			if (_nUpdateCount == 0 && _bRefreshPending)
			{
				_bRefreshPending = false;
				RefreshFromModel();
			}
		}

		/// <summary>
		/// Several changes inside one update bracket lead to a single rebuild.
		/// </summary>
		private void OnDataChanged(object sender, EventArgs e)
		{
			_bRefreshPending = true;
			ExecuteOptionalDeferredActions();
		}

		protected abstract void RefreshFromModel();

		/// <summary>
		/// The data changes only when the style control makes the action run its Redo.
		/// </summary>
		protected void Perform(StyleAction action)
		{
			StyleControl.PerformUndoAction(action);
		}

		protected static Label NewLabel(string stText) => new Label { Text = stText, AutoSize = true, Anchor = AnchorStyles.Left };
	}

	/// <summary>
	/// The general page: name, company, version, base style and informational profile of the style.
	/// </summary>
	internal class StyleControlGeneral : StyleControlPageBase, IStyleModelDisplayControlNotifyInformationalProfileChange
	{
		private readonly TextBox _tbName = new TextBox();
		private readonly TextBox _tbCompany = new TextBox();
		private readonly TextBox _tbVersion = new TextBox();
		private readonly TextBox _tbProfile = new TextBox();
		private readonly ComboBox _cbBaseStyle = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

		internal StyleControlGeneral(StyleControl control)
			: base(control)
		{
			// Two columns, labels sized to their text and controls filling the rest; controls
			// added in pairs fill one row each.
			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			AddRow(table, VisuStylesRes.StyleName, _tbName);
			AddRow(table, VisuStylesRes.StyleCompany, _tbCompany);
			AddRow(table, VisuStylesRes.StyleVersion, _tbVersion);
			AddRow(table, VisuStylesRes.BaseStyle, _cbBaseStyle);
			AddRow(table, VisuStylesRes.InformationalProfile, _tbProfile);
			Controls.Add(table);

			// Validated fires when focus leaves the box; Apply records an undoable change only
			// when the text differs.
			_tbName.Validated += (s, e) => Apply(_tbName.Text, () => Data.Name, v => Data.Name = v);
			_tbCompany.Validated += (s, e) => Apply(_tbCompany.Text, () => Data.Company, v => Data.Company = v);
			_tbVersion.Validated += (s, e) => Apply(_tbVersion.Text, () => Data.Version, v => Data.Version = v);
			// The profile bypasses the undo history: it is set on the model directly and marked
			// modified here.
			_tbProfile.Validated += (s, e) =>
			{
				if (Model != null && !ReadOnly && _tbProfile.Text != (Model.InformationalProfile ?? string.Empty))
				{
					Model.InformationalProfile = _tbProfile.Text;
					Model.SetModified(true);
				}
			};
			// Item 0 is the "no base style" entry, which maps to null.
			_cbBaseStyle.SelectionChangeCommitted += (s, e) => SetBaseStyle(_cbBaseStyle.SelectedIndex <= 0 ? null : (string)_cbBaseStyle.SelectedItem);
		}

		private static void AddRow(TableLayoutPanel table, string stLabel, Control control)
		{
			control.Dock = DockStyle.Fill;
			table.Controls.Add(NewLabel(stLabel));
			table.Controls.Add(control);
		}

		private void Apply(string stText, Func<string> get, Action<string> set)
		{
			// A null model value counts as empty, so leaving an empty box on a null value records
			// nothing.
			if (Model != null && !ReadOnly && stText != (get() ?? string.Empty))
				Perform(StyleAction.SetValue(Data, "Change style info", get, set, stText));
		}

		/// <summary>A new base style changes the inherited entries; the undo history ends here.</summary>
		internal void SetBaseStyle(string stDisplayName)
		{
			// Not undoable, unlike the text fields; the style control is told so it can react to
			// the change.
			if (Model == null || ReadOnly || stDisplayName == Data.BaseStyle)
				return;
			Data.BaseStyle = stDisplayName;
			StyleControl.TriggerBaseStyleChanged();
			Model.SetModified(true);
		}

		public void OnInformationalProfileChanged()
		{
			_tbProfile.Text = Model?.InformationalProfile ?? string.Empty;
		}

		protected override void RefreshFromModel()
		{
			_tbName.Text = Data?.Name ?? string.Empty;
			_tbCompany.Text = Data?.Company ?? string.Empty;
			_tbVersion.Text = Data?.Version ?? string.Empty;
			_tbProfile.Text = Data?.InformationalProfile ?? string.Empty;
			// The list is rebuilt on each refresh: first the "no base style" item, then every
			// repository style except one with this style's own name and company.
			_cbBaseStyle.Items.Clear();
			_cbBaseStyle.Items.Add(VisuStylesRes.NoBaseStyle);
			if (Repository.Singleton?.Sources != null)
				foreach (IVisualizationStyleIdentification ident in Repository.Singleton.GetAllStyles())
					if (Data == null || ident.Name != Data.Name || ident.Company != Data.Company)
						_cbBaseStyle.Items.Add(ident.DisplayName);
			// A base style the repository does not know is still added, so the current setting
			// stays visible and selectable.
			if (Data?.BaseStyle != null && !_cbBaseStyle.Items.Contains(Data.BaseStyle))
				_cbBaseStyle.Items.Add(Data.BaseStyle);
			_cbBaseStyle.SelectedItem = Data?.BaseStyle ?? VisuStylesRes.NoBaseStyle;
			foreach (Control control in new Control[] { _tbName, _tbCompany, _tbVersion, _tbProfile, _cbBaseStyle })
				control.Enabled = !ReadOnly;
		}
	}

	/// <summary>
	/// The style entries page: the entries as a tree by their name tokens, with name, value and comment of the
	/// selected row below it, and the entry commands (cut, copy, paste, delete, add child or sibling, move, sort).
	/// </summary>
	internal class StyleControlStyles : StyleControlPageBase
	{
		/// <summary>
		/// Stem for new entry names, made unique by StyleDataModel.UniqueEntryName.
		/// </summary>
		internal const string NEW_ENTRY_NAME = "NewEntry";
		/// <summary>
		/// Root element of copied XML; paste is offered only when clipboard text starts with "&lt;"
		/// followed by this name.
		/// </summary>
		private const string CLIPBOARD_ROOT = "VisualStyleEntries";

		private readonly TreeTableView _view = new TreeTableView { Dock = DockStyle.Fill };
		private readonly TextBox _tbName = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox _tbValue = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox _tbComment = new TextBox { Dock = DockStyle.Fill };
		private StyleControlStylesModel _stylesModel;
		/// <summary>
		/// Path to select after the next rebuild. Commands set it before Perform, because the
		/// rebuild replaces the tree model and drops the old selection.
		/// </summary>
		private string _stSelectPath;

		internal StyleControlStyles(StyleControl control)
			: base(control)
		{
			TableLayoutPanel edit = new TableLayoutPanel { Dock = DockStyle.Bottom, ColumnCount = 2, AutoSize = true, Padding = new Padding(4) };
			edit.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			edit.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			edit.Controls.Add(NewLabel(VisuStylesRes.EntryName));
			edit.Controls.Add(_tbName);
			edit.Controls.Add(NewLabel(VisuStylesRes.EntryValue));
			edit.Controls.Add(_tbValue);
			edit.Controls.Add(NewLabel(VisuStylesRes.EntryComment));
			edit.Controls.Add(_tbComment);
			Controls.Add(_view);
			Controls.Add(edit);
			_view.SelectionChanged += (s, e) => ShowSelected();
			_tbName.Validated += (s, e) => ApplyEdit(StyleControlStylesNode.NAME_COLUMN, _tbName.Text);
			_tbValue.Validated += (s, e) => ApplyEdit(StyleControlStylesNode.VALUE_COLUMN, _tbValue.Text);
			_tbComment.Validated += (s, e) => ApplyEdit(StyleControlStylesNode.COMMENT_COLUMN, _tbComment.Text);
		}

		internal TreeTableView View => _view;

		internal StyleControlStylesNode SelectedNode => _view.SelectedModelNode as StyleControlStylesNode;

		/// <summary>Selects the row of an entry or group by its dot separated path.</summary>
		internal bool SelectPath(string stPath)
		{
			// With no model, nothing is found and the selection is cleared.
			StyleControlStylesNode node = FindNode(_stylesModel?.Sentinel, stPath);
			_view.SelectedModelNode = node;
			return node != null;
		}

		protected override void RefreshFromModel()
		{
			// A pending path wins over the current selection; both are read before the tree model
			// is replaced.
			string stPath = _stSelectPath ?? (SelectedNode != null ? PathOf(SelectedNode) : null);
			_stSelectPath = null;
			_stylesModel = Model == null ? null : new StyleControlStylesModel(StyleControl, Model, ModelType.CompressedStyles);
			_view.Model = _stylesModel;
			if (stPath != null)
				SelectPath(stPath);
			ShowSelected();
		}

		private void ShowSelected()
		{
			StyleControlStylesNode node = SelectedNode;
			_tbName.Text = node?.Name ?? string.Empty;
			// Values are shown with the invariant culture, so 1.5 appears as "1.5" in every
			// locale.
			_tbValue.Text = node?.StyleEntry != null ? Convert.ToString(node.GetValue(StyleControlStylesNode.VALUE_COLUMN), CultureInfo.InvariantCulture) : string.Empty;
			_tbComment.Text = node?.StyleEntry?.Comment ?? string.Empty;
			_tbName.ReadOnly = node == null || !node.IsEditable(StyleControlStylesNode.NAME_COLUMN);
			_tbValue.ReadOnly = node == null || !node.IsEditable(StyleControlStylesNode.VALUE_COLUMN);
			_tbComment.ReadOnly = node == null || !node.IsEditable(StyleControlStylesNode.COMMENT_COLUMN);
		}

		/// <summary>Applies the text of an edit box to the selected row; a value that does not fit the type is reported.</summary>
		internal void ApplyEdit(int nColumn, string stText)
		{
			StyleControlStylesNode node = SelectedNode;
			// Unchanged text is ignored, so leaving a box without typing records no action.
			if (node == null || !node.IsEditable(nColumn) || stText == Convert.ToString(node.GetValue(nColumn), CultureInfo.InvariantCulture))
				return;
			try
			{
				object value = stText;
				if (nColumn == StyleControlStylesNode.VALUE_COLUMN)
					value = ValueFromText(node.StyleEntry.Type, stText);
				// The new path of a renamed row is kept so the selection follows it: parent
				// "Button" and text "Back" give "Button.Back".
				if (nColumn == StyleControlStylesNode.NAME_COLUMN)
					_stSelectPath = ParentPathOf(node) == null ? stText : ParentPathOf(node) + "." + stText;
				node.SetValue(nColumn, value);
			}
			catch (Exception ex) when (ex is FormatException || ex is VisualStylesException || ex is OverflowException)
			{
				APEnvironment.MessageService.Error(ex.Message, "VisualStyles_EntryValue_Error");
				ShowSelected();
			}
		}

		private static object ValueFromText(VisualizationStyleEntryType type, string stText)
		{
			// Font text becomes a font with black colour; image text stays a plain string.
			if (type == VisualizationStyleEntryType.Font)
				return new ColorFont(Color.Black, VisualizationStyleFont.Parse(stText).CreateFont());
			if (type == VisualizationStyleEntryType.Image)
				return stText;
			return StylesParser.ParseValue(type, stText, null);
		}

		public override bool CanExecuteStandardCommand(Guid commandGuid)
		{
			StyleControlStylesNode node = SelectedNode;
			// Copy works in read-only mode too; every other command needs a writable model.
			if (commandGuid == Guids.EditCopy)
				return node != null;
			if (ReadOnly)
				return false;
			if (commandGuid == Guids.EditCut || commandGuid == Guids.EditDelete)
				return node != null && StyleControlStylesModel.EntriesOf(node).Any(e => !e.FromBaseStyle);
			if (commandGuid == Guids.EditPaste)
				return Clipboard.ContainsText() && Clipboard.GetText().StartsWith("<" + CLIPBOARD_ROOT);
			if (commandGuid == Guids.StyleAddChild)
				return node != null;
			// With no selection, a sibling is added at root level at the end of the list.
			if (commandGuid == Guids.StyleAddSibling)
				return true;
			if (commandGuid == Guids.StyleMoveUp)
				return Sibling(node, -1) != null;
			if (commandGuid == Guids.StyleMoveDown)
				return Sibling(node, 1) != null;
			if (commandGuid == Guids.StyleSortOrder)
				return Data.Entries.Count > 1;
			return false;
		}

		public override void ExecuteStandardCommand(Guid commandGuid)
		{
			// The check runs again here, so a command that is not allowed at this moment does
			// nothing.
			if (!CanExecuteStandardCommand(commandGuid))
				return;
			StyleControlStylesNode node = SelectedNode;
			if (commandGuid == Guids.EditCopy)
				Copy(node);
			else if (commandGuid == Guids.EditCut)
			{
				Copy(node);
				Delete(node, "Cut");
			}
			else if (commandGuid == Guids.EditDelete)
				Delete(node, "Delete");
			else if (commandGuid == Guids.EditPaste)
				Paste(node);
			else if (commandGuid == Guids.StyleAddChild)
				AddEntry(node, PathOf(node));
			else if (commandGuid == Guids.StyleAddSibling)
				AddEntry(node, node == null ? null : ParentPathOf(node));
			else if (commandGuid == Guids.StyleMoveUp)
				Move(node, Sibling(node, -1), true);
			else if (commandGuid == Guids.StyleMoveDown)
				Move(node, Sibling(node, 1), false);
			else if (commandGuid == Guids.StyleSortOrder)
				Perform(StyleAction.ReplaceEntries(Data, "Sort", Data.Entries.OrderBy(e => e.Name, StringComparer.Ordinal).ToList()));
		}

		private void Copy(StyleControlStylesNode node)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement(CLIPBOARD_ROOT));
			// All entries under the row go to the clipboard, inherited ones included.
			foreach (StyleDataEntry entry in StyleControlStylesModel.EntriesOf(node))
				root.AppendChild(StyleDataModel.WriteEntry(doc, entry));
			Clipboard.SetText(doc.OuterXml);
		}

		private void Delete(StyleControlStylesNode node, string stDescription)
		{
			// Only own entries under the row are removed; inherited ones stay.
			HashSet<StyleDataEntry> removed = new HashSet<StyleDataEntry>(StyleControlStylesModel.EntriesOf(node).Where(e => !e.FromBaseStyle));
			Perform(StyleAction.ReplaceEntries(Data, stDescription, Data.Entries.Where(e => !removed.Contains(e)).ToList()));
		}

		/// <summary>Pasted entries follow the selected row; a name in use gets a number appended.</summary>
		private void Paste(StyleControlStylesNode node)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Clipboard.GetText());
			XmlDocument style = new XmlDocument();
			// Wraps the copied entries in a minimal style document with fixed name, company and
			// version, so StylesParser can parse them as own entries.
			style.LoadXml("<VisualizationStyle><General><StyleInfo><Name>C</Name><Company>C</Company><Version>1.0</Version></StyleInfo></General><Entries>" + doc.DocumentElement.InnerXml + "</Entries></VisualizationStyle>");
			// Parsed against the folder of the edited file, or with no folder while the style has
			// no file.
			string stLocation = Data.OptionalStyleFilePath == null ? null : Path.GetDirectoryName(Data.OptionalStyleFilePath);
			List<StyleDataEntry> pasted = StylesParser.Parse(style, stLocation).OwnEntries
				.Select(e => new StyleDataEntry(e.Name, e.Type, e.Value, e.Attributes, e.Comment, false)).ToList();
			List<StyleDataEntry> entries = new List<StyleDataEntry>(Data.Entries);
			HashSet<string> names = new HashSet<string>(entries.Select(e => e.Name));
			foreach (StyleDataEntry entry in pasted)
			{
				string stName = entry.Name;
				// A clashing name gets a number appended: "Fill" in use gives "Fill1", then
				// "Fill2". Because each result joins the set, two pasted entries with the same
				// name also end up different.
				for (int n = 1; names.Contains(entry.Name); n++)
					entry.Name = stName + n.ToString(CultureInfo.InvariantCulture);
				names.Add(entry.Name);
			}
			// Pasted entries go after the last entry under the selected row, or at the end when no
			// row is selected.
			entries.InsertRange(InsertIndexAfter(node, entries), pasted);
			if (pasted.Count > 0)
				_stSelectPath = pasted[0].Name;
			Perform(StyleAction.ReplaceEntries(Data, "Paste", entries));
		}

		private void AddEntry(StyleControlStylesNode node, string stParentPath)
		{
			List<StyleDataEntry> entries = new List<StyleDataEntry>(Data.Entries);
			// The new entry is a String with an empty value, named under the parent path: parent
			// "Button" gives "Button.NewEntry", or "Button.NewEntry1" when that name is taken.
			string stName = Data.UniqueEntryName(stParentPath == null ? NEW_ENTRY_NAME : stParentPath + "." + NEW_ENTRY_NAME);
			entries.Insert(InsertIndexAfter(node, entries), new StyleDataEntry(stName, VisualizationStyleEntryType.String, string.Empty, string.Empty, string.Empty, false));
			_stSelectPath = stName;
			Perform(StyleAction.ReplaceEntries(Data, "Add entry", entries));
		}

		/// <summary>Moves the rows of the node before (or after) those of its sibling.</summary>
		private void Move(StyleControlStylesNode node, StyleControlStylesNode sibling, bool bUp)
		{
			List<StyleDataEntry> moved = StyleControlStylesModel.EntriesOf(node);
			List<StyleDataEntry> other = StyleControlStylesModel.EntriesOf(sibling);
			// Example, moving B up past A in [A.x, B.y, C.z]: removing B.y gives [A.x, C.z], A.x
			// is at index 0, and the result is [B.y, A.x, C.z]. Moving A down past B gives [B.y,
			// A.x, C.z] as well.
			List<StyleDataEntry> entries = Data.Entries.Where(e => !moved.Contains(e)).ToList();
			int nIndex = bUp ? entries.IndexOf(other.First()) : entries.IndexOf(other.Last()) + 1;
			entries.InsertRange(nIndex, moved);
			// Read before the action runs, since the rebuild replaces the nodes.
			_stSelectPath = PathOf(node);
			Perform(StyleAction.ReplaceEntries(Data, bUp ? "Move up" : "Move down", entries));
		}

		private static int InsertIndexAfter(StyleControlStylesNode node, List<StyleDataEntry> entries)
		{
			if (node == null)
				return entries.Count;
			List<StyleDataEntry> below = StyleControlStylesModel.EntriesOf(node);
			// Takes the place after the highest index among the row's entries, or the end of the
			// list when the row has none.
			return below.Count == 0 ? entries.Count : below.Max(e => entries.IndexOf(e)) + 1;
		}

		private static StyleControlStylesNode Sibling(StyleControlStylesNode node, int nOffset)
		{
			// A row with no parent has no siblings, and offsets past either end give null.
			if (node?._Parent == null)
				return null;
			int nIndex = node._Parent.GetIndex(node) + nOffset;
			return nIndex >= 0 && nIndex < node._Parent.ChildCount ? node._Parent.GetChild(nIndex) as StyleControlStylesNode : null;
		}

		private static string PathOf(StyleControlStylesNode node)
		{
			string stParent = ParentPathOf(node);
			// Joins names up the parents until a parent is not a StyleControlStylesNode: "Button",
			// "Fill" gives "Button.Fill".
			return stParent == null ? node.Name : stParent + "." + node.Name;
		}

		private static string ParentPathOf(StyleControlStylesNode node)
		{
			StyleControlStylesNode parent = node._Parent as StyleControlStylesNode;
			return parent == null ? null : PathOf(parent);
		}

		private static StyleControlStylesNode FindNode(ITreeTableNode parent, string stPath)
		{
			for (int i = 0; parent != null && i < parent.ChildCount; i++)
			{
				StyleControlStylesNode child = parent.GetChild(i) as StyleControlStylesNode;
				string stChildPath = PathOf(child);
				if (stChildPath == stPath)
					return child;
				// The trailing dot keeps "Button" from matching "ButtonX.Fill". The search
				// descends only into the first child whose path is a prefix.
				if (stPath.StartsWith(stChildPath + "."))
					return FindNode(child, stPath);
			}
			return null;
		}
	}

	/// <summary>
	/// The localization page: the languages of the style and its strings, one row per string id and one column
	/// per language.
	/// </summary>
	internal class StyleControlLocalization : StyleControlPageBase
	{
		internal const string NEW_LANGUAGE_NAME = "Language";

		private readonly ListView _lvLanguages = new ListView { Dock = DockStyle.Left, Width = 160, View = System.Windows.Forms.View.List, LabelEdit = true, MultiSelect = false, HideSelection = false };
		private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToDeleteRows = false };
		/// <summary>
		/// The list forgets its selection when it is refilled, so the selected name is kept here.
		/// </summary>
		private string _stSelectedLanguage;

		internal StyleControlLocalization(StyleControl control)
			: base(control)
		{
			Controls.Add(_grid);
			Controls.Add(_lvLanguages);
			_lvLanguages.AfterLabelEdit += OnAfterLabelEdit;
			_lvLanguages.SelectedIndexChanged += (s, e) => _stSelectedLanguage = _lvLanguages.SelectedItems.Count > 0 ? _lvLanguages.SelectedItems[0].Text : null;
			_grid.CellEndEdit += OnCellEndEdit;
		}

		/// <summary>The selected language, kept here as well since the list forgets it when it is filled anew.</summary>
		internal string SelectedLanguage
		{
			// Gives null once the language has been removed or renamed.
			get { return Data != null && Data.Languages.Contains(_stSelectedLanguage) ? _stSelectedLanguage : null; }
			set
			{
				_stSelectedLanguage = value;
				foreach (ListViewItem item in _lvLanguages.Items)
					item.Selected = item.Text == value;
			}
		}

		protected override void RefreshFromModel()
		{
			// Read before the list is cleared, since clearing drops the selection.
			string stSelected = SelectedLanguage;
			_lvLanguages.Items.Clear();
			_grid.Columns.Clear();
			if (Data == null)
				return;
			foreach (string stLanguage in Data.Languages)
				_lvLanguages.Items.Add(stLanguage);
			SelectedLanguage = stSelected;
			_grid.Columns.Add("Id", VisuStylesRes.StringId);
			foreach (string stLanguage in Data.Languages)
				_grid.Columns.Add(stLanguage, stLanguage);
			foreach (KeyValuePair<string, Dictionary<string, string>> str in Data.Strings)
			{
				// Column 0 holds the id, followed by one text per language; a missing text leaves
				// the cell empty.
				object[] cells = new object[Data.Languages.Count + 1];
				cells[0] = str.Key;
				for (int i = 0; i < Data.Languages.Count; i++)
				{
					string stText;
					str.Value.TryGetValue(Data.Languages[i], out stText);
					cells[i + 1] = stText;
				}
				_grid.Rows.Add(cells);
			}
			_grid.ReadOnly = ReadOnly;
			_grid.AllowUserToAddRows = !ReadOnly;
			_lvLanguages.LabelEdit = !ReadOnly;
		}

		public override bool CanExecuteStandardCommand(Guid commandGuid)
		{
			if (ReadOnly)
				return false;
			if (commandGuid == Guids.LocalizationAddLanguage)
				return true;
			if (commandGuid == Guids.LocalizationRemoveLanguage || commandGuid == Guids.LocalizationRenameLanguage)
				return SelectedLanguage != null;
			if (commandGuid == Guids.EditDelete)
				return SelectedStringId != null;
			return false;
		}

		public override void ExecuteStandardCommand(Guid commandGuid)
		{
			if (!CanExecuteStandardCommand(commandGuid))
				return;
			if (commandGuid == Guids.LocalizationAddLanguage)
				AddLanguage();
			else if (commandGuid == Guids.LocalizationRemoveLanguage)
				RemoveLanguage(SelectedLanguage);
			else if (commandGuid == Guids.LocalizationRenameLanguage)
				_lvLanguages.Items.Cast<ListViewItem>().First(i => i.Text == SelectedLanguage).BeginEdit();
			else if (commandGuid == Guids.EditDelete)
				SetStringId(SelectedStringId, null);
		}

		/// <summary>
		/// Null on the grid's new row or when no row is current.
		/// </summary>
		private string SelectedStringId => _grid.CurrentRow == null || _grid.CurrentRow.IsNewRow ? null : _grid.CurrentRow.Cells[0].Value as string;

		internal void AddLanguage()
		{
			string stName = NEW_LANGUAGE_NAME;
			// Picks the first free name of "Language", "Language1", "Language2" and so on.
			for (int n = 1; Data.Languages.Contains(stName); n++)
				stName = NEW_LANGUAGE_NAME + n.ToString(CultureInfo.InvariantCulture);
			Perform(new StyleAction(Data, "Add language", () => Data.Languages.Add(stName), () => Data.Languages.Remove(stName)));
			SelectedLanguage = stName;
		}

		/// <summary>Removes the language with its texts; undo brings both back.</summary>
		internal void RemoveLanguage(string stLanguage)
		{
			// The position and texts are captured before removal, so undo puts the language back
			// in its old place with its texts.
			int nIndex = Data.Languages.IndexOf(stLanguage);
			Dictionary<string, string> texts = Data.Strings.Where(s => s.Value.ContainsKey(stLanguage)).ToDictionary(s => s.Key, s => s.Value[stLanguage]);
			Perform(new StyleAction(Data, "Remove language",
				() => { Data.Languages.Remove(stLanguage); foreach (Dictionary<string, string> str in Data.Strings.Values) str.Remove(stLanguage); },
				() => { Data.Languages.Insert(nIndex, stLanguage); foreach (KeyValuePair<string, string> text in texts) Data.Strings[text.Key][stLanguage] = text.Value; }));
		}

		/// <summary>False when the new name is empty or in use.</summary>
		internal bool RenameLanguage(string stOld, string stNew)
		{
			if (string.IsNullOrWhiteSpace(stNew) || Data.Languages.Contains(stNew) || !Data.Languages.Contains(stOld))
				return false;
			// The same closure serves redo and undo with the names swapped, moving each text to
			// the new language key.
			Action<string, string> rename = (from, to) =>
			{
				Data.Languages[Data.Languages.IndexOf(from)] = to;
				foreach (Dictionary<string, string> str in Data.Strings.Values)
				{
					string stText;
					if (str.TryGetValue(from, out stText))
					{
						str.Remove(from);
						str[to] = stText;
					}
				}
			};
			Perform(new StyleAction(Data, "Rename language", () => rename(stOld, stNew), () => rename(stNew, stOld)));
			SelectedLanguage = stNew;
			return true;
		}

		/// <summary>Sets the text of a string in a language; a new id adds the string.</summary>
		internal void SetText(string stId, string stLanguage, string stText)
		{
			Dictionary<string, string> texts;
			// Undo uses what is captured here: a new id is removed again, a language without an
			// earlier text loses its text, and otherwise the old text comes back.
			bool bNew = !Data.Strings.TryGetValue(stId, out texts);
			string stOld = null;
			if (!bNew)
				texts.TryGetValue(stLanguage, out stOld);
			Perform(new StyleAction(Data, "Change text",
				() => { if (bNew) Data.Strings[stId] = new Dictionary<string, string>(); Data.Strings[stId][stLanguage] = stText; },
				() => { if (bNew) Data.Strings.Remove(stId); else if (stOld == null) Data.Strings[stId].Remove(stLanguage); else Data.Strings[stId][stLanguage] = stOld; }));
		}

		/// <summary>Renames a string id, or removes the string when the new id is null.</summary>
		internal void SetStringId(string stOld, string stNew)
		{
			// A rename onto itself or onto an id in use changes nothing; the refresh drops the
			// grid's edited value.
			if (stOld == stNew || (stNew != null && Data.Strings.ContainsKey(stNew)))
			{
				RefreshFromModel();
				return;
			}
			// Redo and undo move the same dictionary between the two keys, so the texts go with
			// the id.
			Dictionary<string, string> texts = Data.Strings[stOld];
			Perform(new StyleAction(Data, stNew == null ? "Delete string" : "Rename string",
				() => { Data.Strings.Remove(stOld); if (stNew != null) Data.Strings[stNew] = texts; },
				() => { if (stNew != null) Data.Strings.Remove(stNew); Data.Strings[stOld] = texts; }));
		}

		private void OnAfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			string stOld = _lvLanguages.Items[e.Item].Text;
			// the list shows the new name only through the model; a refused name stays as it was
			e.CancelEdit = true;
			// A null label means the edit was cancelled; the rename waits with BeginInvoke until
			// the list has finished its edit.
			if (e.Label != null)
				BeginInvoke(new Action(() => RenameLanguage(stOld, e.Label)));
		}

		private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewRow row = _grid.Rows[e.RowIndex];
			string stValue = Convert.ToString(row.Cells[e.ColumnIndex].Value);
			// Text cells read their id from column 0 of the same row.
			string stId = e.ColumnIndex == 0 ? null : Convert.ToString(row.Cells[0].Value);
			// Rows follow the sorted order of Strings, so the row index gives the old id; a row
			// past the last id is the grid's new row.
			List<string> ids = Data.Strings.Keys.ToList();
			string stOldId = e.RowIndex < ids.Count ? ids[e.RowIndex] : null;
			// Deferred because the rebuild caused by Perform clears the grid's columns, which must
			// not happen while its edit is still ending.
			BeginInvoke(new Action(() =>
			{
				// Clearing the id of an existing row keeps the old id rather than deleting the
				// string.
				if (e.ColumnIndex == 0 && stOldId != null)
					SetStringId(stOldId, string.IsNullOrEmpty(stValue) ? stOldId : stValue);
				else if (e.ColumnIndex == 0 && !string.IsNullOrEmpty(stValue) && !Data.Strings.ContainsKey(stValue))
					Perform(new StyleAction(Data, "Add string", () => Data.Strings[stValue] = new Dictionary<string, string>(), () => Data.Strings.Remove(stValue)));
				else if (e.ColumnIndex > 0 && !string.IsNullOrEmpty(stId))
					SetText(stId, _grid.Columns[e.ColumnIndex].Name, stValue);
				else
					RefreshFromModel();
			}));
		}
	}
}
