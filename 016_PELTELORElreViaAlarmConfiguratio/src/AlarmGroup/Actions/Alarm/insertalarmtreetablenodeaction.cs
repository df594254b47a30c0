using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Plugins;
using PELTELOR.ElreVia.Core.Scripting;
using PELTELOR.ElreVia.Core.Storage;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core.CSVExportImport;
using PELTELOR.ElreVia.Core.FindInObjects;
using PELTELOR.ElreVia.Core.CrossReferenceEditor;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.OnlineObjects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.AlarmConfigurationEditors.Common;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.TableModels;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Textlist;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Actions.Alarm
{
	/// <summary>
	/// Undoable insertion of alarm rows at one position. With new IDs, the pasted alarms get fresh
	/// IDs and copies of their old texts, and message and latch columns are matched to the alarms
	/// already in the group.
	/// </summary>
	internal sealed class InsertAlarmTreeTableNodeAction : AbstractAction
													 , IUndoableAction
	{
		internal InsertAlarmTreeTableNodeAction(
			IAlarm[] alarms,
			int						iInsertPosition,
			bool					bExactlyOneRowSelected,
			bool					bDetermineNewIDs,
			AlarmGroupObjectEditorController alarmGroupObjectEditorController,
			IAlarmGroupObjectEditorModelListener alarmGroupObjectEditorModelListener)
			: base(alarmGroupObjectEditorController, alarmGroupObjectEditorModelListener)
		{
			_alarmGroupObjectEditorController = alarmGroupObjectEditorController;
			_iInsertPosition = iInsertPosition;
			_bExactlyOneRowSelected = bExactlyOneRowSelected;
			_bDetermineNewIDs = bDetermineNewIDs;

			int iCountAlarmNodes = alarms.Length;
			IAlarmGroupObjectModel model = _alarmGroupObjectEditorController;
			_alarmsToInsert = new InsertedAlarm[iCountAlarmNodes];

			// Each alarm gets its own node. When new IDs are requested, the given alarm objects
			// are changed in place: their ID, internal ID and message IDs are replaced.
			for (int i = 0; i < iCountAlarmNodes; i++)
			{
				//
				// create an internal AlarmTreeTableNode instance for each given alarm object
				//
				AlarmTreeTableNode node = new AlarmTreeTableNode(model.AlarmTreeTableModel, alarmGroupObjectEditorModelListener);
				_alarmsToInsert[i] = new InsertedAlarm(node);
				node.Alarm = alarms[i];

				if (_bDetermineNewIDs)
				{
					//
					// pasted alarms need new IDs: prepare a list of them
					//
					string stNewID = string.Empty + model.AlarmIDGenerator.GetNext(true);

					// The generator can hand out an ID the text list already holds, so it is asked
					// again until the ID is unused there.
					while (_alarmGroupObjectEditorController.TextListAdapter.ContainsId(stNewID))
					{
						stNewID = string.Empty + model.AlarmIDGenerator.GetNext(true);
					}

					// The old ID is kept so Redo can copy the old alarm's default text to the new
					// ID.
					_alarmsToInsert[i].OldID = alarms[i].ID;
					alarms[i].ID = stNewID;
					IAlarm2 alarm2 = alarms[i] as IAlarm2;

					if (alarm2 != null)
					{
						// Only IAlarm2 alarms have an internal ID. It is cleared so the pasted
						// alarm does not keep the source's value.
						alarm2.InternalID = 0;
					}

					IAlarm3 alarm3 = alarms[i] as IAlarm3;

					if (alarm3 != null)
					{
						int iCountMessages = alarm3.CountMessages;

						if (1 < iCountMessages)
						{
							// Message 1 uses the alarm ID itself. Only messages 2 and up have
							// their own text IDs, so they are renamed from the new alarm ID, and
							// the old IDs are kept for copying their texts.
							for (int k = 2; k <= iCountMessages; k++)
							{
								string stAdditionalTextId = alarm3.GetMessageID(k);
								_alarmsToInsert[i].SetOldAdditionalTextID(k, stAdditionalTextId);
								stAdditionalTextId = Utils.GetAdditionalTextID(stNewID, k);
								alarm3.SetMessageID(k, stAdditionalTextId);
							}
						}
					}
				}
			}

			//
			// find out whether the alarms have to be re-sized due to insertion of alarms with message columns or 
			// latch variables
			//
			int iCountLatchVarsInExistingAlarms = 2;
			// These defaults apply when the group is empty or its first alarm is not IAlarm3: 2
			// latch variables and 1 message. Only the first alarm of each side is read, which
			// assumes all alarms on a side have the same counts.
			int iCountMessagesInExistingAlarms = 1;
			IAlarm[] alarmsExistingAlready = _alarmGroupObjectModel.AlarmGroupObjectToModify.Alarms;

			if (alarmsExistingAlready != null && 0 < alarmsExistingAlready.Length)
			{
				IAlarm3 alarm3 = alarmsExistingAlready[0] as IAlarm3;

				if (alarm3 != null)
				{
					iCountLatchVarsInExistingAlarms = alarm3.CountLatchVariables;
					iCountMessagesInExistingAlarms = alarm3.CountMessages;
				}
			}

			int iCountLatchVarsInPastedAlarms = 2;
			int iCountMessagesInPastedAlarms = 1;

			if (0 < _alarmsToInsert.Length)
			{
				IAlarm3 alarm3 = _alarmsToInsert[0].NodeToInsert.Alarm as IAlarm3;

				if (alarm3 != null)
				{
					iCountLatchVarsInPastedAlarms = alarm3.CountLatchVariables;
					iCountMessagesInPastedAlarms = alarm3.CountMessages;
				}
			}

			// Latch variables are only added, never removed, and only on the side that has fewer.
			// For example, existing 2 and pasted 4 means 2 are added to each existing alarm.
			if (iCountLatchVarsInExistingAlarms < iCountLatchVarsInPastedAlarms)
			{
				_iCountLatchVarsToAddInExistingAlarms = iCountLatchVarsInPastedAlarms - iCountLatchVarsInExistingAlarms;
			}
			else
			{
				if (iCountLatchVarsInExistingAlarms > iCountLatchVarsInPastedAlarms)
				{
					_iCountLatchVarsToAddInPastedAlarms = iCountLatchVarsInExistingAlarms - iCountLatchVarsInPastedAlarms;
				}
			}

			if (iCountMessagesInExistingAlarms > iCountMessagesInPastedAlarms)
			{
				_iCountMessageColumnsToAddInPastedAlarms = iCountMessagesInExistingAlarms - iCountMessagesInPastedAlarms;
			}

			// This is set without a guard, so it is negative or zero when the pasted alarms have
			// as many messages or fewer. Only positive values are acted on. For example, existing
			// 3 and pasted 1 gives -2 here and 2 to add.
			_iCountMessageColumnsToDeleteInPastedAlarms = iCountMessagesInPastedAlarms - iCountMessagesInExistingAlarms;
		}

		public string Description
		{
			get { return Strings.InsertAlarmTreeTableNodeAction_Description; }
		}

		/// <summary>
		/// Redo inserted the alarms in reverse order at the same index, so they sit contiguously
		/// from the insert position. Deleting at that index the same number of times removes them
		/// all.
		/// </summary>
		public object Undo()
		{
			AlarmTreeTableModel alarmTreeTableModel = _alarmGroupObjectModel.AlarmTreeTableModel;
			IAlarm[] alarmsToModify = null;

			try
			{
				_alarmGroupObjectEditorModelListener.BeginUpdate(alarmTreeTableModel);
				int iCountAlarms = _alarmsToInsert.Length;

				for (int i = 0; i < iCountAlarms; i++)
				{
					alarmTreeTableModel.DeleteRow(_iInsertPosition);
					_alarmGroupObjectModel.AlarmGroupObjectToModify.RemoveAlarm(_alarmsToInsert[i].NodeToInsert.Alarm);

					//
					// if this action determined new alarm IDs, then we have to remove them from the text list adapter now
					//
					if (_bDetermineNewIDs)
					{
						// This reads the current ID, which is the new ID assigned in the
						// constructor, not the old one.
						_alarmGroupObjectModel.TextListAdapter.RemoveId(_alarmsToInsert[i].NodeToInsert.Alarm.ID);
						IAlarm3 alarm3 = _alarmsToInsert[i].NodeToInsert.Alarm as IAlarm3;

						if (alarm3 != null)
						{
							int iCountMessages = alarm3.CountMessages;

							if (1 < iCountMessages)
							{
								for (int k = 2; k <= iCountMessages; k++)
								{
									string stAdditionalTextId = alarm3.GetMessageID(k);

									_alarmGroupObjectModel.TextListAdapter.RemoveId(stAdditionalTextId);
								}
							}
						}
					}
				}

				// After the rows are removed, the row at the insert position is the one that
				// followed the deleted alarms.
				if (_bExactlyOneRowSelected)
				{
					// if only one alarm was inserted -> select the previous one!
					_alarmGroupObjectModel.SelectedAlarmsChanged(new int[] { _iInsertPosition });
				}

				UpdateAlarmIDGenerator();

				//
				// if message columns were added to the inserted alarms, we have to remove them again now
				//
				if (0 < _iCountMessageColumnsToAddInPastedAlarms)
				{
					for (int i = 0; i < _alarmsToInsert.Length; i++)
					{
						RemoveMessages(_alarmsToInsert[i].NodeToInsert.Alarm, _iCountMessageColumnsToAddInPastedAlarms);
					}
				}
				else if (0 < _iCountMessageColumnsToDeleteInPastedAlarms)
				{
					// message columns removed from the inserted alarms are added back again
					for (int i = 0; i < _alarmsToInsert.Length; i++)
					{
						AddMessages(_alarmsToInsert[i].NodeToInsert.Alarm, _iCountMessageColumnsToDeleteInPastedAlarms);
					}
				}

				//
				// if latch variables were added to the existing or to the inserted alarms, we have to remove them again now
				//
				if (0 < _iCountLatchVarsToAddInExistingAlarms)
				{
					alarmsToModify = _alarmGroupObjectModel.AlarmGroupObjectToModify.Alarms;

					if (alarmsToModify != null && 0 < alarmsToModify.Length)
					{
						for (int i = 0; i < alarmsToModify.Length; i++)
						{
							RemoveLatchVariables(alarmsToModify[i], _iCountLatchVarsToAddInExistingAlarms);
						}
					}
				}
				else
				{
					if (0 < _iCountLatchVarsToAddInPastedAlarms)
					{
						for (int i = 0; i < _alarmsToInsert.Length; i++)
						{
							RemoveLatchVariables(_alarmsToInsert[i].NodeToInsert.Alarm, _iCountLatchVarsToAddInPastedAlarms);
						}
					}
				}
			}
			finally
			{
				_alarmGroupObjectEditorModelListener.EndUpdate(alarmTreeTableModel);
			}

			// This is rebuilt outside the update bracket from the group's current alarm list.
			alarmsToModify = _alarmGroupObjectModel.AlarmGroupObjectToModify.Alarms;
			_alarmGroupObjectEditorController.CreateAlarmsTableModel(alarmsToModify);
			return new EditorPosition();
		}

		/// <summary>
		/// The column counts are matched before the rows are inserted, so the text IDs of messages
		/// 2 and up are read after any were added or removed.
		/// </summary>
		public object Redo()
		{
			AlarmTreeTableModel alarmTreeTableModel = _alarmGroupObjectModel.AlarmTreeTableModel;
			IAlarm[] alarmsToModify = null;

			try
			{
				_alarmGroupObjectEditorModelListener.BeginUpdate(alarmTreeTableModel);
				if (0 < _iCountMessageColumnsToDeleteInPastedAlarms)
				{
					//
					// we will first delete the additional message columns from the pasted alarms
					// and afterwards adapt the other alarms.
					//
					for (int i = 0; i < _alarmsToInsert.Length; i++)
					{
						// The surplus messages are removed from the end, so the message IDs that
						// remain keep their numbers.
						RemoveMessages(_alarmsToInsert[i].NodeToInsert.Alarm, _iCountMessageColumnsToDeleteInPastedAlarms);
					}
				}
				else
				{
					if (0 < _iCountMessageColumnsToAddInPastedAlarms)
					{
						//
						// as the pasted alarms have fewer messages than the other alarms,
						// we will first add the additional message columns to the pasted alarms
						// and afterwards adapt also the other alarms.
						//
						for (int i = 0; i < _alarmsToInsert.Length; i++)
						{
							AddMessages(_alarmsToInsert[i].NodeToInsert.Alarm, _iCountMessageColumnsToAddInPastedAlarms);
						}
					}
				}

				//
				// if the alarm object already contains alarms, and the just inserted were saved for more latch variables than the
				// existing alarms, we have to take this into account now
				//
				if (0 < _iCountLatchVarsToAddInExistingAlarms)
				{
					alarmsToModify = _alarmGroupObjectModel.AlarmGroupObjectToModify.Alarms;

					if (alarmsToModify != null && 0 < alarmsToModify.Length)
					{
						for (int i = 0; i < alarmsToModify.Length; i++)
						{
							AddLatchVariables(alarmsToModify[i], _iCountLatchVarsToAddInExistingAlarms);
						}
					}
				}
				else
				{
					if (0 < _iCountLatchVarsToAddInPastedAlarms)
					{
						for (int i = 0; i < _alarmsToInsert.Length; i++)
						{
							AddLatchVariables(_alarmsToInsert[i].NodeToInsert.Alarm, _iCountLatchVarsToAddInPastedAlarms);
						}
					}
				}

				int iCountAlarms = _alarmsToInsert.Length;

				//
				// insert the alarms here in reverse order, 
				//
				for (int i = iCountAlarms - 1; i >= 0; i--)
				{
					// Each insert at the same index pushes the earlier ones down. Going backwards
					// leaves the alarms in their original order.
					alarmTreeTableModel.InsertRow(_alarmsToInsert[i].NodeToInsert, _iInsertPosition);
					_alarmGroupObjectModel.AlarmGroupObjectToModify.AddAlarm(_alarmsToInsert[i].NodeToInsert.Alarm);

					//
					// if alarm IDs were determined when creating this action, then we have to create new text list entries now
					//
					if (_bDetermineNewIDs)
					{
						string alarmID = _alarmsToInsert[i].NodeToInsert.Alarm.ID;
						_alarmGroupObjectModel.TextListAdapter.AddId(alarmID);
						// Text is copied from the old IDs, so those entries must still be in the
						// text list when Redo runs. Only the default text is copied.
						ITextListRowAdapter textListRowAdapterOld = _alarmGroupObjectModel.TextListAdapter.GetText(_alarmsToInsert[i].OldID);
						_alarmGroupObjectModel.TextListAdapter.SetText(alarmID, textListRowAdapterOld.Default);

						IAlarm3 alarm3 = _alarmsToInsert[i].NodeToInsert.Alarm as IAlarm3;

						if (alarm3 != null)
						{
							int iCountMessages = alarm3.CountMessages;

							if (1 < iCountMessages)
							{
								for (int k = 2; k <= iCountMessages; k++)
								{
									alarmID = alarm3.GetMessageID(k);
									string stID = _alarmsToInsert[i].GetOldAdditionalTextID(k);
									_alarmGroupObjectModel.TextListAdapter.AddId(alarmID);

									// Messages added by AddMessages have no old ID stored. They
									// get an empty text entry and nothing is copied.
									if (stID != null)
									{
										textListRowAdapterOld = _alarmGroupObjectModel.TextListAdapter.GetText(stID);
										_alarmGroupObjectModel.TextListAdapter.SetText(alarmID, textListRowAdapterOld.Default);
									}
								}
							}
						}
					}
				}

				if (_bExactlyOneRowSelected)
				{
					// if only one alarm was inserted -> select it! (It is always really the only one alarm here!)
					_alarmGroupObjectModel.SelectedAlarmsChanged(new int[] { _iInsertPosition + iCountAlarms });

				}

				UpdateAlarmIDGenerator();
			}
			finally
			{
				_alarmGroupObjectEditorModelListener.EndUpdate(alarmTreeTableModel);
			}

			alarmsToModify = _alarmGroupObjectModel.AlarmGroupObjectToModify.Alarms;
			_alarmGroupObjectEditorController.CreateAlarmsTableModel(alarmsToModify);
			return new EditorPosition();
		}
		
		/// <summary>
		/// Each new message is appended as the last one, and its text ID is built from the alarm
		/// and the new message number. Alarms that are not IAlarm3 are left unchanged.
		/// </summary>
		private void AddMessages(IAlarm alarm, int iCountMessagesToAdd)
		{
			IAlarm3 alarmNew = alarm as IAlarm3;

			if (alarmNew != null)
			{
				for (int i = 0; i < iCountMessagesToAdd; i++)
				{
					alarmNew.AddMessage();
					int iAddedAdditionalMessage = alarmNew.CountMessages;
					string stID = Utils.GetAdditionalTextID(alarm, iAddedAdditionalMessage);
					alarmNew.SetMessageID(iAddedAdditionalMessage, stID);
				}
			}
		}

		private void AddLatchVariables(IAlarm alarm, int iCountLatchVariablesToAdd)
		{
			IAlarm3 alarmNew = alarm as IAlarm3;

			if (alarmNew != null)
			{
				for (int i = 0; i < iCountLatchVariablesToAdd; i++)
				{
					alarmNew.AddLatchVariable();
				}
			}
		}

		private void RemoveMessages(IAlarm alarm, int iCountMessagesToRemove)
		{
			IAlarm3 alarmNew = alarm as IAlarm3;

			if (alarmNew != null)
			{
				for (int i = 0; i < iCountMessagesToRemove; i++)
				{
					// This always removes the highest-numbered message, so the remaining messages
					// keep their numbers.
					alarmNew.RemoveMessage(alarmNew.CountMessages);
				}
			}
		}

		private void RemoveLatchVariables(IAlarm alarm, int iCountLatchVariablesToRemove)
		{
			IAlarm3 alarmNew = alarm as IAlarm3;

			if (alarmNew != null)
			{
				for (int i = 0; i < iCountLatchVariablesToRemove; i++)
				{
					// This always removes the last latch variable, which mirrors AddLatchVariable
					// appending at the end.
					alarmNew.RemoveLatchVariable(alarmNew.CountLatchVariables);
				}
			}
		}


		private AlarmGroupObjectEditorController _alarmGroupObjectEditorController;
		/// <summary>
		/// The <see cref="AlarmTreeTableNode"/> instances to insert from another alarm group object.
		/// </summary>
		private InsertedAlarm[] _alarmsToInsert;
		/// <summary>
		/// The index of the first alarm being inserted
		/// </summary>
		private int _iInsertPosition;
		/// <summary>
		/// the pasting of the alarms started with exactly one selected alarms
		/// </summary>
		private bool _bExactlyOneRowSelected;
		/// <summary>
		/// Determine new alarm IDs; This is true when pasting alarms,
		/// because this alarms have to get new IDs to prevent double alarm IDs.
		/// </summary>
		private bool _bDetermineNewIDs;
		/// <summary>
		/// number of latch variables to add when an alarm is inserted,
		/// which has more latch variables than the ones already in the alarm group;
		/// meaning, all existing alarms of the alarm group have to get additional latch variables
		/// </summary>
		private int _iCountLatchVarsToAddInExistingAlarms;
		/// <summary>
		/// number of latch variables to add when inserting an alarm, which has fewer latch variables
		/// than the existing alarms in the alarm group;
		/// meaning, the alarm which is inserted has to get additional latch variables
		/// </summary>
		private int _iCountLatchVarsToAddInPastedAlarms;
		/// <summary>
		/// number of message columns to add when inserting an alarm, which has fewer message columns
		/// than the existing alarms in the alarm group;
		/// meaning, the alarm which is inserted has to get additional message columns
		/// </summary>
		private int _iCountMessageColumnsToAddInPastedAlarms;
		/// <summary>
		/// number of message columns to *delete* when inserting an alarm, which has *more* message columns
		/// than the existing alarms in the alarm group;
		/// This value is *negative* when the inserted alarm has fewer message columns than the existing alarms.
		/// </summary>
		private int _iCountMessageColumnsToDeleteInPastedAlarms;

		/// <summary>
		/// Holds the node for one inserted alarm together with the IDs it had before it was
		/// renamed, so their texts can be copied.
		/// </summary>
		private class InsertedAlarm
		{
			internal InsertedAlarm(AlarmTreeTableNode nodeToInsert)
			{
				_nodeToInsert = nodeToInsert;
				_htAdditionalMessageIDs = new System.Collections.Generic.Dictionary<int, string>();
			}

			internal AlarmTreeTableNode NodeToInsert
			{
				get { return _nodeToInsert; }
			}

			internal string OldID
			{
				get { return _stOldID; }
				set { _stOldID = value; }
			}

			internal void SetOldAdditionalTextID(int iWhichMessage, string stID)
			{
				// Dictionary.Add throws on a duplicate message number, so each message may be
				// recorded only once per alarm.
				_htAdditionalMessageIDs.Add(iWhichMessage, stID);
			}

			internal string GetOldAdditionalTextID(int iWhichMessage)
			{
				string stID = null;
				// Returns null for a message number that was never recorded.
				_htAdditionalMessageIDs.TryGetValue(iWhichMessage, out stID);
				return stID;
			}

			private AlarmTreeTableNode _nodeToInsert;
			private string _stOldID;
			private System.Collections.Generic.Dictionary<int, string> _htAdditionalMessageIDs;
		}
	}
}
