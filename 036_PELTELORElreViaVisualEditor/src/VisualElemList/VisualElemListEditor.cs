using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualEditor.VisualElemList
{
	/// <summary>
	/// The compound visual editor's element list tab (written from its caller, the compound visual editor): one row an
	/// element node of the editor (name, type), read again whenever the editor's elements change; the rows selected in
	/// the list select their elements in the editor.
	/// </summary>
	internal class VisualElemListEditor : UserControl, IVisualElemListEditor2
	{
		private readonly ListView _list = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, Dock = DockStyle.Fill };
		private IVisualElemListProvider _provider;
		private bool _bFilling;

		public VisualElemListEditor()
		{
			_list.Columns.Add(string.Empty, 200);
			_list.Columns.Add(string.Empty, 200);
			_list.SelectedIndexChanged += OnSelectedIndexChanged;
			Controls.Add(_list);
		}

		public Control Control => this;

		public bool ReadOnly
		{
			get { return !_list.Enabled; }
			set { _list.Enabled = !value; }
		}

		public void Initialize(IVisualEditor editor, IVisualElemListProvider elemListProvider)
		{
			if (_provider != null)
				_provider.VisualElemListUpdate -= OnVisualElemListUpdate;
			_provider = elemListProvider;
			if (_provider != null)
				_provider.VisualElemListUpdate += OnVisualElemListUpdate;
			Fill();
		}

		private void OnVisualElemListUpdate(object sender, EventArgs e)
		{
			Fill();
		}

		private void Fill()
		{
			_bFilling = true;
			_list.BeginUpdate();
			try
			{
				_list.Items.Clear();
				IVisualElemListNode[] nodes = _provider == null ? null : _provider.VisualElemListNodes;
				if (nodes == null)
					return;
				foreach (IVisualElemListNode node in nodes)
				{
					IVisualElemListItem item = node.Item;
					ListViewItem row = new ListViewItem(item == null ? string.Empty : item.Name) { Tag = node, Selected = node.Selected };
					row.SubItems.Add(item is IVisualElemListItem2 ? ((IVisualElemListItem2)item).Type : string.Empty);
					_list.Items.Add(row);
				}
			}
			finally
			{
				_list.EndUpdate();
				_bFilling = false;
			}
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			if (_bFilling || _provider == null)
				return;
			List<IVisualElemListNode> selected = new List<IVisualElemListNode>();
			foreach (ListViewItem row in _list.Items)
			{
				IVisualElemListNode node = (IVisualElemListNode)row.Tag;
				node.Selected = row.Selected;
				if (row.Selected)
					selected.Add(node);
			}
			_provider.ChangeSelection(selected.ToArray());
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
