/*
 * Undoable deletion of alarm rows from an alarm group editor. Each deleted node is stored with its
 * row index. Redo removes the rows from the tree table model and the alarms from the group object,
 * and Undo puts them back. Both run inside a BeginUpdate/EndUpdate pair and refresh the alarm ID
 * generator after the change.
 */
using System;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Plugins;
using PELTELOR.ElreVia.Core.Scripting;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.TableModels;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Textlist;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Actions.Alarm
{
	internal sealed class DeleteAlarmTreeTableNodeAction : AbstractAction
										, IUndoableAction
	{
		internal DeleteAlarmTreeTableNodeAction(int[] selection, AlarmTreeTableNode[] selectedDeletableNodes, IAlarmGroupObjectModel alarmGroupObjectModel, IAlarmGroupObjectEditorModelListener alarmGroupObjectEditorModelListener)
					: base(alarmGroupObjectModel, alarmGroupObjectEditorModelListener)
		{
			// Each index is paired with the node at the same position. If the arrays differ in
			// length, the extra entries of the longer one are dropped.
			int iCountAlarms = Math.Min(selection.Length, selectedDeletableNodes.Length);
			_selection = new AlarmTreeTableNodeAndLocation[iCountAlarms];

			for (int i = 0; i < iCountAlarms; i++)
			{
				_selection[i] = new AlarmTreeTableNodeAndLocation(selection[i], selectedDeletableNodes[i]);
			}
		}

		public string Description
		{
			get { return Strings.DeleteAlarmTreeTableNodeAction_Description; }
		}

		/// <summary>
		/// Rows are put back in stored order. With ascending indices {2, 5}, inserting at 2 first
		/// and then at 5 puts both nodes back at their old rows.
		/// </summary>
		public object Undo()
		{
			AlarmTreeTableModel alarmTreeTableModel = _alarmGroupObjectModel.AlarmTreeTableModel;

			try
			{
				_alarmGroupObjectEditorModelListener.BeginUpdate(alarmTreeTableModel);

				for (int i = 0; i < _selection.Length; i++)
				{
					int iRow = _selection[i].Index;
					alarmTreeTableModel.InsertRow(_selection[i].Node, iRow);
					_alarmGroupObjectModel.AlarmGroupObjectToModify.AddAlarm(_selection[i].Node.Alarm);
				}

				// Called after the alarm set has changed, so the generator works from the restored
				// alarms.
				UpdateAlarmIDGenerator();
			}
			finally
			{
				// EndUpdate sits in finally, so the update bracket is closed even if an insert or
				// AddAlarm call throws.
				_alarmGroupObjectEditorModelListener.EndUpdate(alarmTreeTableModel);
			}
			// A fresh EditorPosition is returned, so no particular position in the editor is
			// given.
			return new EditorPosition();
		}

		public object Redo()
		{
			AlarmTreeTableModel alarmTreeTableModel = _alarmGroupObjectModel.AlarmTreeTableModel;

			try
			{
				_alarmGroupObjectEditorModelListener.BeginUpdate(alarmTreeTableModel);
				// Rows are deleted from the highest stored position down. With indices {2, 5}, row
				// 5 goes first. Deleting row 2 first would shift the old row 5 to index 4, and the
				// wrong row would be removed.
				for (int i = _selection.Length - 1; i >= 0; i--)
				{
					int iRow = _selection[i].Index;
					// DeleteRow takes only the index, so the node at that row must be the stored
					// one when this runs.
					alarmTreeTableModel.DeleteRow(iRow);
					_alarmGroupObjectModel.AlarmGroupObjectToModify.RemoveAlarm(_selection[i].Node.Alarm);
				}

				UpdateAlarmIDGenerator();
			}
			finally
			{
				_alarmGroupObjectEditorModelListener.EndUpdate(alarmTreeTableModel);
			}
			return new EditorPosition();
		}

		private AlarmTreeTableNodeAndLocation[] _selection;

		/// <summary>
		/// Immutable pair of a node and the row index it had when the action was built.
		/// </summary>
		private sealed class AlarmTreeTableNodeAndLocation
		{
			public AlarmTreeTableNodeAndLocation(int iIndex, AlarmTreeTableNode node) { _node = node; _iIndex = iIndex; }

			public AlarmTreeTableNode Node { get { return _node; } }

			public int Index { get { return _iIndex; } }

			private AlarmTreeTableNode _node;
			private int _iIndex;
		}
	}
}
