/*
 * Makes the change of an alarm group's text list undoable. Undo and Redo both go through
 * SetTextList, which sets the list on the group and wraps it in a new adapter that the model
 * keeps. It then pushes that adapter and the model's alarm table to the editor listener.
 */
using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.AlarmConfigurationEditors.Common;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Textlist;
using PELTELOR.ElreVia.TextList;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Actions {
	/// <summary>
	/// This class implements the action for changing
	/// the textlist of an <see cref="IAlarmGroupObject"/>.
	/// It is responsible to update the corresponding editor model respectively editor view.
	/// </summary>
	internal sealed class ChangeTextListAction : AbstractAction, IUndoableAction {
		private ITextListObject _oldTextList;
		private ITextListObject _newTextList;

		internal ChangeTextListAction(ITextListObject oldTextList, ITextListObject newTextList, 
			IAlarmGroupObjectModel alarmGroupObjectModel, IAlarmGroupObjectEditorModelListener alarmGroupObjectEditorModelListener)
			: base(alarmGroupObjectModel, alarmGroupObjectEditorModelListener) {
			_oldTextList = oldTextList;
			_newTextList = newTextList;
		}

		#region IUndoableAction Members
		public string Description {
			get {
				// A missing list on either side is shown as "(none)" in the description instead of
				// a name.
				string stOldTextListName = "(none)";
				string stNewTextListName = "(none)";
				if (_oldTextList != null) {
					stOldTextListName = ((IObject)_oldTextList).MetaObject.Name;
				}
				if (_newTextList != null) {
					stNewTextListName = ((IObject)_newTextList).MetaObject.Name;
				}
				return String.Format(Strings.ChangeTextListAction_Description, stOldTextListName, stNewTextListName);
			}
		}

		public object Undo() {
			return SetTextList(_oldTextList);
		}

		public object Redo() {
			return SetTextList(_newTextList);
		}

		/// <summary>
		/// The explicit cast throws InvalidCastException if the edited group does not implement
		/// IAlarmGroupObject2. A new adapter is constructed on every call, even when textList is
		/// null, and it replaces the model's adapter before the listener is given the name and the
		/// table model.
		/// </summary>
		private EditorPosition SetTextList(ITextListObject textList) {
			((IAlarmGroupObject2)_alarmGroupObjectModel.AlarmGroupObjectToModify).SetTextList(textList);
			DefaultTextListAdapter textListAdapter = new DefaultTextListAdapter(textList);
			_alarmGroupObjectModel.TextListAdapter = textListAdapter;
			_alarmGroupObjectEditorModelListener.SetTextListName(textListAdapter);
			_alarmGroupObjectEditorModelListener.SetTableModel(_alarmGroupObjectModel.AlarmTreeTableModel);
			return EditorPosition.Position8;
		}
		#endregion
	}
}
