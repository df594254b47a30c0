/*
 * A flat tree-table model for the alarm group editor: one hidden root node holds a child node per
 * alarm row, and the view reads cells through GetValue on each row. Rows are inserted, removed and
 * reported as changed only through the model. The model keeps each row's parent link in step with
 * the root's child list and raises the matching event with the row's index. Cells are read-only;
 * the message and class columns use the text list adapter and project handle set on the model.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.TableModels
{
	/// <summary>
	/// The alarms of the alarm group editor, one row each.
	/// </summary>
	internal sealed class AlarmTreeTableModel : ITreeTableModel
	{
		private static readonly string[] s_columns = { "ID", "Observation type", "Details", "Deactivation", "Class", "Message", "Min. pending time" };
		/// <summary>
		/// The hidden root of the tree: its children are the table rows, and its own Alarm stays
		/// unset.
		/// </summary>
		private readonly AlarmTreeTableNode _sentinel;

		internal AlarmTreeTableModel()
		{
			_sentinel = new AlarmTreeTableNode(this, null);
		}

		public event TreeTableModelEventHandler NodesInserted;
		public event TreeTableModelEventHandler NodesRemoved;
		public event TreeTableModelEventHandler NodesChanged;
		public event EventHandler StructureChanged;

		public int ColumnCount => s_columns.Length;
		public ITreeTableNode Sentinel => _sentinel;
		/// <summary>
		/// Column indexes are positions in s_columns, and GetValue uses the same order.
		/// </summary>
		public string GetColumnName(int nColumnIndex) => s_columns[nColumnIndex];

		internal int RowCount => _sentinel.ChildCount;

		/// <summary>Where the rows read the alarms' messages, and the project their classes are found in.</summary>
		internal Textlist.TextListAdapter TextListAdapter { get; set; }

		internal int ProjectHandle { get; set; }

		internal AlarmTreeTableNode GetRow(int iRow) => (AlarmTreeTableNode)_sentinel.GetChild(iRow);

		internal void InsertRow(AlarmTreeTableNode node, int iRow)
		{
			// The parent link is set after the insert, and the event carries the row's index; an
			// index past RowCount throws from List.Insert.
			_sentinel.Children.Insert(iRow, node);
			node.ParentNode = _sentinel;
			NodesInserted?.Invoke(this, new TreeTableModelEventArgs(_sentinel, iRow, node));
		}

		internal void DeleteRow(int iRow)
		{
			// The node is fetched before removal so the event can still report it, with its parent
			// link cleared.
			AlarmTreeTableNode node = GetRow(iRow);
			_sentinel.Children.RemoveAt(iRow);
			node.ParentNode = null;
			NodesRemoved?.Invoke(this, new TreeTableModelEventArgs(_sentinel, iRow, node));
		}

		internal void RaiseChanged(AlarmTreeTableNode node)
		{
			// GetIndex gives -1 for a node that is not a row, and that index is passed on in the
			// event.
			NodesChanged?.Invoke(this, new TreeTableModelEventArgs(_sentinel, _sentinel.GetIndex(node), node));
		}
	}

	/// <summary>
	/// A row of the alarm table showing one alarm.
	/// </summary>
	internal sealed class AlarmTreeTableNode : ITreeTableNode
	{
		private readonly AlarmTreeTableModel _model;

		internal AlarmTreeTableNode(AlarmTreeTableModel model, IAlarmGroupObjectEditorModelListener listener)
		{
			_model = model;
		}

		internal IAlarm Alarm { get; set; }

		internal List<ITreeTableNode> Children { get; } = new List<ITreeTableNode>();

		internal ITreeTableNode ParentNode { get; set; }

		public int ChildCount => Children.Count;
		public bool HasChildren => Children.Count > 0;
		public ITreeTableNode Parent => ParentNode;
		public ITreeTableNode GetChild(int nIndex) => Children[nIndex];
		public int GetIndex(ITreeTableNode node) => Children.IndexOf(node);
		public bool IsEditable(int nColumnIndex) => false;
		/// <summary>
		/// Cells are never edited in place: IsEditable is false for every column, and any write
		/// throws.
		/// </summary>
		public void SetValue(int nColumnIndex, object value) => throw new InvalidOperationException("The alarm table is changed through the editor's actions");

		public void SwapChildren(int nIndex1, int nIndex2)
		{
			ITreeTableNode node = Children[nIndex1];
			Children[nIndex1] = Children[nIndex2];
			Children[nIndex2] = node;
		}

		public object GetValue(int nColumnIndex)
		{
			// A node without an alarm, such as the root, shows empty cells.
			if (Alarm == null)
				return string.Empty;
			switch (nColumnIndex)
			{
				case 0: return Alarm.ID;
				case 1: return Alarm.ObservationType?.Type.ToString();
				// Details is the observation type's CSV snippet when the type supports it,
				// otherwise null.
				case 2: return (Alarm.ObservationType as ISupportSimpleCsvExport)?.GetCsvSnippet(", ", 6);
				case 3: return Alarm.Deactivation;
				case 4:
					try
					{
						// The class is looked up in the model's project; an alarm whose class is
						// not found shows an empty cell instead of throwing.
						return ((Core.Objects.IObject)Alarm.GetAlarmClass(_model.ProjectHandle)).MetaObject.Name;
					}
					catch (AlarmClassNotFoundException)
					{
						return string.Empty;
					}
				// The message is the default text of the text list row with the alarm's ID; it is
				// null when there is no adapter or no such row.
				case 5: return _model.TextListAdapter?.GetText(Alarm.ID)?.Default;
				// Column 6 and any higher index show the minimum pending time.
				default: return Alarm.MinPendingTime;
			}
		}
	}
}
