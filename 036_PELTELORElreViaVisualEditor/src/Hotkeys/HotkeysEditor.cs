/*
 * Shows the hotkeys the host editor's object configures as rows of a details list, and lets the
 * Delete key remove the selected one. Initialize stores the host editor and configuration
 * provider, then calls Reload, which reads the configuration from the object to read and rebuilds
 * every row with its hotkey input in the Tag. Positions passed in and out are hotkey ids. IndexOf
 * turns one into a row index by walking the configuration cached by the last Reload, so
 * ComparePositions and Select depend on that cache.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor.Hotkeys
{
	/// <summary>
	/// The compound visual editor's hotkeys tab (written from its caller, the compound visual editor): a list of the hotkeys
	/// the host editor's object configures, one row a hotkey with its key, its modifiers and when it acts. A position is
	/// a hotkey's id; positions compare by the order of their hotkeys in the configuration. The Delete key removes the
	/// selected hotkey from the object (not while read-only).
	/// </summary>
	internal class HotkeysEditor : UserControl, IHotkeysConfigurationEditor2
	{
		/// <summary>
		/// With MultiSelect off, at most one row is selected, which is why the key handler and
		/// GetSelection read only SelectedItems[0].
		/// </summary>
		private readonly ListView _list = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Dock = DockStyle.Fill };
		private IEditor _hostEditor;
		private IHotkeysConfigurationProvider _configurationProvider;
		private IHotkeysConfiguration _configuration;

		public HotkeysEditor()
		{
			_list.Columns.Add(Strings.Hotkey_Configuration, 200);
			// These untitled columns hold the modifiers and whether the hotkey acts on KeyDown or
			// KeyUp.
			_list.Columns.Add(string.Empty, 150);
			_list.Columns.Add(string.Empty, 100);
			_list.KeyDown += OnListKeyDown;
			Controls.Add(_list);
		}

		public Control Control => this;

		public bool ReadOnly { get; set; }

		public event EventHandler ModificationDone;

		private void OnListKeyDown(object sender, KeyEventArgs e)
		{
			IHotkeyInput input = _list.SelectedItems.Count == 0 ? null : _list.SelectedItems[0].Tag as IHotkeyInput;
			// Delete does nothing while read-only, with no hotkey row selected, or before
			// Initialize has set the host editor.
			if (e.KeyCode != Keys.Delete || ReadOnly || input == null || _hostEditor == null)
				return;
			IMetaObject mo = _hostEditor.GetObjectToModify();
			// The removal goes to the configuration of the object to modify, not the cached read
			// configuration, which Reload replaces afterwards.
			IHotkeysConfiguration configuration = mo == null ? null : _configurationProvider.GetHotkeysConfiguration(mo.Object);
			if (configuration == null)
				return;
			configuration.RemoveHotkeyInput(input.Id);
			// Reloading before raising ModificationDone means handlers already see the list
			// without the removed hotkey.
			Reload();
			if (ModificationDone != null)
				ModificationDone(this, EventArgs.Empty);
			e.Handled = true;
		}

		public void Initialize(IEditor hostEditor, IHotkeysConfigurationProvider configurationProvider, IAvailableHotkeysProvider availableHotkeysProvider)
		{
			_hostEditor = hostEditor;
			_configurationProvider = configurationProvider;
			Reload();
		}

		public void Reload()
		{
			IMetaObject mo = _hostEditor == null ? null : _hostEditor.GetObjectToRead();
			_configuration = mo == null || _configurationProvider == null ? null : _configurationProvider.GetHotkeysConfiguration(mo.Object);
			_list.BeginUpdate();
			_list.Items.Clear();
			if (_configuration != null)
			{
				foreach (IHotkeyInput input in _configuration.ConfiguredHotkeys)
				{
					ListViewItem item = new ListViewItem(input.Hotkey == null ? string.Empty : input.Hotkey.CanonicalKeyName) { Tag = input };
					item.SubItems.Add(input.Hotkey == null ? string.Empty : input.Hotkey.Modifiers.ToString());
					item.SubItems.Add(input.Hotkey != null && input.Hotkey.ReactToKeyDown ? "KeyDown" : "KeyUp");
					_list.Items.Add(item);
				}
			}
			_list.EndUpdate();
		}

		private int IndexOf(long nPosition)
		{
			// With a configuration, the position is masked with IdRangeMask before matching ids.
			// Without one, no id can match and the result is -1.
			long nId = _configuration == null ? nPosition : nPosition & _configuration.IdRangeMask;
			int nIndex = 0;
			if (_configuration != null)
			{
				foreach (IHotkeyInput input in _configuration.ConfiguredHotkeys)
				{
					if (input.Id == nId)
						return nIndex;
					nIndex++;
				}
			}
			return -1;
		}

		public int ComparePositions(long nPosition1, long nPosition2)
		{
			// An id that is not found gets index -1 and sorts before every configured hotkey; ids
			// at rows 0 and 2 compare as -1.
			return IndexOf(nPosition1).CompareTo(IndexOf(nPosition2));
		}

		public void GetSelection(out long nPosition, out int nLength)
		{
			IHotkeyInput input = _list.SelectedItems.Count == 0 ? null : _list.SelectedItems[0].Tag as IHotkeyInput;
			// No selection gives position -1; the length is always 0.
			nPosition = input == null ? -1 : input.Id;
			nLength = 0;
		}

		public void Select(long nPosition, int nLength)
		{
			int nIndex = IndexOf(nPosition);
			// Clearing first means an unknown position leaves nothing selected.
			_list.SelectedItems.Clear();
			if (nIndex >= 0 && nIndex < _list.Items.Count)
			{
				_list.Items[nIndex].Selected = true;
				_list.Items[nIndex].EnsureVisible();
			}
		}

		/// <summary>The list takes none of the frame's standard commands.</summary>
		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			return false;
		}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
		}
	}
}
