using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Actions {
	/// <summary>
	/// This is the abstract base class of an 
	/// <see cref="PELTELOR.ElreVia.Core.Objects.IUndoableAction"/>.
	/// It contains the general implementation for a
	/// <see cref="PELTELOR.ElreVia.Core.Objects.IAggregatableUndoableAction"/> and
	/// for updating the AlarmIDGenerator.
	/// </summary>
	internal abstract class AbstractAction {
		protected IAlarmGroupObjectModel _alarmGroupObjectModel;
		protected IAlarmGroupObjectEditorModelListener _alarmGroupObjectEditorModelListener;

		protected AbstractAction(IAlarmGroupObjectModel alarmGroupObjectModel,
			IAlarmGroupObjectEditorModelListener alarmGroupObjectEditorModelListener) {
			_alarmGroupObjectModel = alarmGroupObjectModel;
			_alarmGroupObjectEditorModelListener = alarmGroupObjectEditorModelListener;
		}

		#region IAggregatableUndoableAction Members

		/// <summary>
		/// This implementation returns always false.
		/// </summary>
		public bool Merge(IUndoableAction action) {
			// Never merges, so each action is its own undo step.
			return false;
		}

		#endregion

		/// <summary>
		/// Rebuilds the generator from the IDs that are in use now, so IDs freed by undo or redo
		/// can be handed out again. The "-1" restore gives the generator a starting state before
		/// the used IDs are marked.
		/// </summary>
		protected void UpdateAlarmIDGenerator() {
			long[] alreadyUsedAlarmIDs = _alarmGroupObjectModel.AlreadyUsedAlarmIDs;
			_alarmGroupObjectModel.AlarmIDGenerator.Reset();
			_alarmGroupObjectModel.AlarmIDGenerator.RestoreFromString("-1");
			if (alreadyUsedAlarmIDs != null) {
				for (int i = 0; i < alreadyUsedAlarmIDs.Length; i++) {
					_alarmGroupObjectModel.AlarmIDGenerator.Use(alreadyUsedAlarmIDs[i]);
				}
			}
		}
	}
}
