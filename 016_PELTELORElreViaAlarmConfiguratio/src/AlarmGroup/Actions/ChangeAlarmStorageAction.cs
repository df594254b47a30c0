using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.AlarmConfigurationObjects;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Actions {
	/// <summary>
	/// This class implements the action for changing
	/// the alarm storage of an <see cref="IAlarmGroupObject"/>.
	/// It is responsible to update the corresponding editor model respectively editor view.
	/// </summary>
	internal sealed class ChangeAlarmStorageAction : AbstractAction, IUndoableAction {
		private IAlarmStorageObject _oldAlarmStorage;
		private IAlarmStorageObject _newAlarmStorage;

		internal ChangeAlarmStorageAction(IAlarmStorageObject oldAlarmStorage, IAlarmStorageObject newAlarmStorage,
			IAlarmGroupObjectModel alarmGroupObjectModel, IAlarmGroupObjectEditorModelListener alarmGroupObjectEditorModelListener)
			: base(alarmGroupObjectModel, alarmGroupObjectEditorModelListener) {
			_oldAlarmStorage = oldAlarmStorage;
			_newAlarmStorage = newAlarmStorage;
		}

		#region IUndoableAction Members
		public string Description {
			get {
				string stOldAlarmStorageName = "(none)";
				string stNewAlarmStorageName = "(none)";
				if (_oldAlarmStorage != null) {
					stOldAlarmStorageName = ((IObject)_oldAlarmStorage).MetaObject.Name;
				}
				if (_newAlarmStorage != null) {
					stNewAlarmStorageName = ((IObject)_newAlarmStorage).MetaObject.Name;
				}
				return String.Format(Strings.ChangeAlarmStorageAction_Description, stOldAlarmStorageName, stNewAlarmStorageName);
			}
		}

		public object Undo() {
			// Clearing the not-found mark after every change removes a warning symbol that could
			// stay on the storage cell after undo or redo. Passing null clears it.
			_alarmGroupObjectModel.AlarmGroupObjectToModify.SetAlarmStorage(_oldAlarmStorage);
			_alarmGroupObjectEditorModelListener.StorageObjectChanged(_oldAlarmStorage);

			// fix #7861 #2: The error symbol in the name cell of AlarmStorage should be deleted after changing the assigning alarm storage through undo and redo
			// fix #10229: if the alarmgroup refers a new AlarmClass (alarmstorage) which is before and not existing in the configuration when changing back, 
			// the "StorageObjectNotFound(null)" should be called to remove the warning symbol.
			_alarmGroupObjectEditorModelListener.StorageObjectNotFound(null);

			// fix #4926
			return EditorPosition.Position3;
		}

		public object Redo() {
			_alarmGroupObjectModel.AlarmGroupObjectToModify.SetAlarmStorage(_newAlarmStorage);
			_alarmGroupObjectEditorModelListener.StorageObjectChanged(_newAlarmStorage);

			// fix #7861 #2: The error symbol in the name cell of AlarmStorage should be deleted after changing the assigning alarm storage through undo and redo
			_alarmGroupObjectEditorModelListener.StorageObjectNotFound(null);

			// fix #4926
			return EditorPosition.Position3;
		}
		#endregion
	}
}
