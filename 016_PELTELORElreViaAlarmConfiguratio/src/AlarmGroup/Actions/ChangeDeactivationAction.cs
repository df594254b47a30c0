/*
 * Records one change of an alarm group's deactivation string as an undoable step. The constructor
 * keeps the old and new strings, and Undo and Redo each write one of them into the group being
 * edited and tell the editor listener. Both return the same editor position, and the shared model
 * and listener come from the base class.
 */
using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.AlarmConfigurationObjects;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Actions {
	/// <summary>
	/// This class implements the action for changing
	/// the deactivation of an <see cref="IAlarmGroupObject"/>.
	/// It is responsible to update the corresponding editor model respectively editor view.
	/// </summary>
	internal sealed class ChangeDeactivationAction : AbstractAction, IUndoableAction {
		private string _stOldDeactivation;
		private string _stNewDeactivation;

		internal ChangeDeactivationAction(string stOldDeactivation, string stNewDeactivation,
			IAlarmGroupObjectModel alarmGroupObjectModel, IAlarmGroupObjectEditorModelListener alarmGroupObjectEditorModelListener)
			: base(alarmGroupObjectModel, alarmGroupObjectEditorModelListener) {
			_stOldDeactivation = stOldDeactivation;
			_stNewDeactivation = stNewDeactivation;
		}

		#region IUndoableAction Members
		public string Description {
			get {
				return String.Format(Strings.ChangeDeactivationAlarmGroupAction_Description, _stOldDeactivation, _stNewDeactivation);
			}
		}

		/// <summary>
		/// The object is written first and the listener is told second, so the view shows the value
		/// the object now holds.
		/// </summary>
		public object Undo() {
			_alarmGroupObjectModel.AlarmGroupObjectToModify.Deactivation = _stOldDeactivation;
			_alarmGroupObjectEditorModelListener.DeactivationChanged(_stOldDeactivation);

			// fix #4926 
			return EditorPosition.Position7;
		}

		public object Redo() {
			_alarmGroupObjectModel.AlarmGroupObjectToModify.Deactivation = _stNewDeactivation;
			_alarmGroupObjectEditorModelListener.DeactivationChanged(_stNewDeactivation);

			// fix #4926 
			return EditorPosition.Position7;
		}
		#endregion
	}
}
