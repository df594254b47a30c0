/*
 * Exports the alarms of the alarm group open in the editor to a delimited UTF-16 file chosen in a
 * save dialog. ExecuteBatch asks for the file name and hands the read copy of the group to Export.
 * Export writes a version line, a header built by CreateHeader from export column objects, and one
 * line per alarm in the same column order. Problems become messages in the export category, and a
 * path is remembered only after an export succeeds.
 */
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands.ExportColumns;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands.Messages;
using PELTELOR.ElreVia.AlarmConfigurationEditors.Common;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands {
	[TypeGuid("{7003635C-E8D3-4184-8A1B-4442522A3F9E}")]
	[AssociatedOnlineHelpTopic("ELREVIA.chm::/_cds_obj_alarm_group.htm")]
	internal sealed class ExportAlarmsCommand : AbstractAlarmsCommand {

		private static readonly string ALARM_EXPORT_FILE = "LastAlarmExportFile";
		private static readonly string[] BATCH_COMMAND = new string[] {
			"AlarmConfig",
			"exportAlarms"
		};

		#region Command

		public override string[] BatchCommand {
			get {
				return BATCH_COMMAND;
			}
		}

		public override string Description {
			get {
				return Strings.ExportAlarmsCommandDescription;
			}
		}

		/// <summary>
		/// The command is shown only in a context menu, and only when the editor in front is also
		/// the active view and is an alarm group editor; a missing frame or view gives false.
		/// </summary>
		public override bool IsVisible(bool bContextMenu) {
			bool bEnable = false;

			if (bContextMenu
				&& APEnvironment.Engine.Frame != null
				&& APEnvironment.Engine.Frame.EditorViewInFront != null
				&& APEnvironment.Engine.Frame.EditorViewInFront == APEnvironment.Engine.Frame.ActiveView
			) {
				bEnable = APEnvironment.Engine.Frame.EditorViewInFront is AlarmGroupObjectEditorView;
			}

			return bEnable;
		}

		public override void ExecuteBatch(string[] arguments) {

			// A stored path that is not syntactically valid is dropped, so the dialog falls back
			// to the documents folder.
			string stLastFilePath = LastAlarmExportFilePath;
			if (!IsSyntacticallyValidPath(stLastFilePath)) {
				stLastFilePath = null;
			}

			string stFilename = GetFilenameToExport(stLastFilePath);
			// If the dialog is cancelled the name is null, and the command ends without touching
			// the group.
			if (!String.IsNullOrEmpty(stFilename)) {

				try {
					// get the alarm group object and export the alarms
					AlarmGroupObjectEditorController alarmGroupController = Common.Utils.GetAlarmGroupObjectEditorController();
					if (alarmGroupController != null) {

						IAlarmGroupObject agropbj = alarmGroupController.AlarmGroupObjectToModify;

						// Make alarm group object writable
						if(agropbj != null) {
							APEnvironment.ObjectMgr.SetObject(((IObject)agropbj).MetaObject, true, null);
						}

						// export from read object
						agropbj = alarmGroupController.AlarmGroupObjectToRead;
						if(agropbj != null) {
							if (Export(agropbj, stFilename)) { // Only remember filename, if export succeeds
								LastAlarmExportFilePath = stFilename;
							}
						}
					}

				}
				catch (Exception ex) {

					// Any exception from the controller lookup or the export is logged as a fatal
					// error in the export category and is not rethrown.
					APEnvironment.MessageStorage.AddMessage(ExportMessageCategory.Singleton, new AlarmExportMessage(ex.Message, Severity.FatalError));

				}

			}

		}

		public override string Name {
			get {
				return Strings.ExportAlarmsCommandName;
			}
		}

		public override Icon SmallIcon {
			get {
				return Common.Utils.GetIcon("ExportAlarmsSmall");
			}
		}
	#endregion

		/// <summary>
		/// Every cell written here ends with the delimiter; a null token leaves the cell empty but
		/// keeps the column count.
		/// </summary>
		private void WriteToStreamWriter(StreamWriter sw, string stToken) {

			if (stToken != null) {
				sw.Write(stToken);
			}

			sw.Write(DELIMITER);
		}

		/// <summary>
		/// Builds the header in the order Export writes cells: ID, observation type, six details,
		/// deactivation, class, messages, minimum pending time, latches and higher priority alarm.
		/// The minor version stays 0 unless a second message column or a third latch is added, and
		/// then it is 1.
		/// </summary>
		private IExportColumn[] CreateHeader(ITextListObject textlist, int iCountLatchVariables, int iCountMessageColumns, out int iExportFormatMinorVersion) {

			iExportFormatMinorVersion = 0;

			List<IExportColumn> aHeader = new List< IExportColumn>();
			aHeader.Add(ExportColumnFactory.Instance.CreateInstance(EExportColumns.ID));
			aHeader.Add(ExportColumnFactory.Instance.CreateInstance(EExportColumns.ObservationType));

			// Header of detail section:
			for (int a = 1; a <= 6; ++a) {
				aHeader.Add(ExportColumnFactory.Instance.CreateInstance(a));
			}

			aHeader.Add(ExportColumnFactory.Instance.CreateInstance(EExportColumns.Deactivation));
			aHeader.Add(ExportColumnFactory.Instance.CreateInstance(EExportColumns.Class));

			// The default-language column of message 1 is always added, even without a text list;
			// in that case Export fills it with the error token.
			aHeader.Add(ExportColumnFactory.Instance.CreateInstance(1, string.Empty));

			if (textlist != null) {
				ArrayList languages = textlist.Languages;
				foreach (string stLanguage in languages) {
					aHeader.Add(ExportColumnFactory.Instance.CreateInstance(1, stLanguage));
				}

				// Each extra message repeats a default column plus one column per language.
				// Example: 3 message columns with languages de and en give Message, Message_de and
				// Message_en, then three columns for message 2 and three for message 3.
				if (2 <= iCountMessageColumns) {
					iExportFormatMinorVersion = 1;
					for (int a = 2; a <= iCountMessageColumns; ++a) {
						aHeader.Add(ExportColumnFactory.Instance.CreateInstance(a, ""));
						foreach (string stLanguage in languages) {
							aHeader.Add(ExportColumnFactory.Instance.CreateInstance(a, stLanguage));
						}
					}
				}
			}

			aHeader.Add(ExportColumnFactory.Instance.CreateInstance(EExportColumns.MinPendingTime));
			aHeader.Add(ExportColumnFactory.Instance.CreateInstance(EExportColumns.Latch1));
			aHeader.Add(ExportColumnFactory.Instance.CreateInstance(EExportColumns.Latch2));

			if (2 < iCountLatchVariables) {
				iExportFormatMinorVersion = 1;
				EExportColumns eLatch = EExportColumns.Latch3;
				// Each further latch column is the next enum value after Latch3, so the latch
				// members must stay consecutive in EExportColumns. Example: 5 latch variables add
				// Latch3 and the two values after it.
				for (int a = 3; a <= iCountLatchVariables; ++a) {
					aHeader.Add(ExportColumnFactory.Instance.CreateInstance(eLatch));
					eLatch = (EExportColumns)((int)eLatch + 1);
				}
			}

			aHeader.Add(ExportColumnFactory.Instance.CreateInstance(EExportColumns.HigherPrioAlarm));

			return aHeader.ToArray();
		}


		/// <summary>
		/// Returns false if writing fails or if any alarm lacks export support, an alarm class or
		/// the text list. Each such problem is logged, but the remaining alarms are still written.
		/// </summary>
		internal bool Export(IAlarmGroupObject alarmgroup, string stFilePath) {
			bool ret = true;

			IAlarm[] alarms = alarmgroup.Alarms;

			// Earlier export messages are cleared, so the category shows only this run.
			APEnvironment.MessageStorage.ClearMessages(ExportMessageCategory.Singleton);

			ITextListObject textlist = null;
			try {
				// A missing text list does not stop the export; the message cells are then written
				// as the error token.
				textlist = alarmgroup.TextList;
			}
			catch (TextListNotFoundException) {
				ret = false;

				APEnvironment.MessageStorage.AddMessage(ExportMessageCategory.Singleton, new AlarmExportMessage(Strings.ExportTextListNotFound_Error, Severity.Error));
			}

			try {
				// The using blocks dispose the writer and the stream, even when an exception
				// leaves them.
				using (Utilities.AuthFileStream u16 = Utilities.AuthFile.OpenWrite(stFilePath)) {
					using (StreamWriter sw = new StreamWriter(u16, Encoding.Unicode)) {

						IAlarm3 alarm3 = null;
						int iExportFormatMinorVersion = 0;

						int iCountLatchVariables = 2;

						int iCountMessageColumns = 1;
						// The column counts come from the first alarm's lookup and shape the
						// header for the whole file. With no alarms the defaults are 2 latch
						// variables and 1 message column.
						if ((alarms != null) && (alarms.Length > 0)) {
							IAlarmColumnLookup2 alarmColumnLookup = Common.Utils.GetAlarmColumnLookup(alarms[0]);
							iCountLatchVariables = alarmColumnLookup.CountLatchVariables;
							iCountMessageColumns = alarmColumnLookup.CountMessageColumns;
						}

						// Create and write header.
						IExportColumn[] header = CreateHeader(textlist, iCountLatchVariables, iCountMessageColumns, out iExportFormatMinorVersion);
						sw.Write(String.Format("#Version: 1.0.0.{0}\r\n", iExportFormatMinorVersion));
						for (int a = 0; a < header.Length; ++a) {
							if (0 < a) {
								sw.Write(DELIMITER);
							}
							sw.Write(header[a].ColumnHeader);
						}
						sw.Write("\r\n");

						if (alarms != null) {

							for (int i = 0; i < alarms.Length; i++) {

								WriteToStreamWriter(sw, alarms[i].ID);

								// Save observationtype.
								ObservationType type = alarms[i].ObservationType.Type;
								WriteToStreamWriter(sw, type.ToString());

								// Save details section.
								ISupportSimpleCsvExport supportSimpleCsvExport = alarms[i].ObservationType as ISupportSimpleCsvExport;
								string stDetails;
								// Without CSV support, the six details cells get the error token
								// so that the later columns stay aligned with the header.
								if (supportSimpleCsvExport == null) {
									for (int a = 0; a < 6; ++a) {
										sw.Write(ERROR_TOKEN);
										sw.Write(DELIMITER);
									}

									ret = false;

									APEnvironment.MessageStorage.AddMessage(ExportMessageCategory.Singleton, new AlarmExportMessage(alarms[i].ObservationType.ToString() + " does not implement ISupportSimpleCsvExport", Severity.Error));

								}
								else {

									// The observation type builds the details cells itself from
									// the delimiter and the count of six. WriteToStreamWriter then
									// adds one more delimiter after the snippet.
									string stSnippetToExport = supportSimpleCsvExport.GetCsvSnippet(DELIMITER, 6);

									WriteToStreamWriter(sw, stSnippetToExport);
								}

								WriteToStreamWriter(sw, alarms[i].Deactivation);

								stDetails = null;
								try {
									// The alarm class is looked up in the primary project. If it
									// is not found, the cell gets the error token and an error
									// naming the alarm ID is logged.
									stDetails = ((IObject)alarms[i].GetAlarmClass(APEnvironment.Engine.Projects.PrimaryProject.Handle)).MetaObject.Name;
								}
								catch (AlarmClassNotFoundException) {
									stDetails = ERROR_TOKEN;

									ret = false;

									APEnvironment.MessageStorage.AddMessage(ExportMessageCategory.Singleton, new AlarmExportMessage(string.Format(Strings.ExportAlarmClassNotFound_Error, alarms[i].ID), Severity.Error));
								}
								WriteToStreamWriter(sw, stDetails);

								// textlist
								if (textlist == null) {
									WriteToStreamWriter(sw, ERROR_TOKEN);
								}
								else {

									// Message 1 is looked up by the alarm ID, first with the empty
									// default language and then for each language, in header
									// order.
									string stMessage = textlist.GetTextFromID(alarms[i].ID, string.Empty);
									WriteToStreamWriter(sw, stMessage);
									ArrayList languages = textlist.Languages;
									foreach (string stLanguage in languages) {
										string stText = textlist.GetTextFromID(alarms[i].ID, stLanguage);
										WriteToStreamWriter(sw, stText);
									}

									alarm3 = alarms[i] as IAlarm3;
									if (alarm3 != null) {
										// Messages 2 and up use their own IDs. An empty ID still
										// writes empty default and language cells, so the row
										// keeps its width.
										if (1 < alarm3.CountMessages) {

											for (int a = 2; a <= alarm3.CountMessages; ++a) {
												stMessage = string.Empty;
												string stMessageID = alarm3.GetMessageID(a);
												if (!string.IsNullOrEmpty(stMessageID)) {
													stMessage = textlist.GetTextFromID(stMessageID, string.Empty);
												}
												WriteToStreamWriter(sw, stMessage);
												foreach (string stLanguage in languages) {
													string stText = string.Empty;
													if (!string.IsNullOrEmpty(stMessageID)) {
														stText = textlist.GetTextFromID(stMessageID, stLanguage);
													}
													WriteToStreamWriter(sw, stText);
												}
											}

										}

									}
								}

								WriteToStreamWriter(sw, alarms[i].MinPendingTime);

								WriteToStreamWriter(sw, alarms[i].LatchVariable1);
								WriteToStreamWriter(sw, alarms[i].LatchVariable2);

								alarm3 = alarms[i] as IAlarm3;
								if (alarm3 != null) {
									if (2 < alarm3.CountLatchVariables) {
										for (int a = 3; a <= alarm3.CountLatchVariables; ++a) {
											WriteToStreamWriter(sw, alarm3.GetLatchVariable(a));
										}
									}
								}

								// The last cell has no trailing delimiter, and a null value leaves
								// it empty before the line break.
								string stHigherPrioAlarm = alarms[i].HigherPrioAlarm;
								if (stHigherPrioAlarm != null) {
									sw.Write(stHigherPrioAlarm);
								}

								sw.Write("\r\n");
							}
						}
					}
				}
			}
			catch (Exception ex) {
				// An exception stops the remaining rows, is logged as fatal and makes the result
				// false.
				APEnvironment.MessageStorage.AddMessage(ExportMessageCategory.Singleton, new AlarmExportMessage(ex.Message, Severity.FatalError));

				ret = false;
			}
			finally {
				// The finally block always adds a closing message chosen by the result, even after
				// an exception.
				string stCompletedMessage = ret ? Strings.ExportCompletedSuccessfully_Text : Strings.ExportCompletedWithErrors_Text;
				APEnvironment.MessageStorage.AddMessage(ExportMessageCategory.Singleton, new AlarmExportMessage(stCompletedMessage, Severity.Information));
			}

			return ret;
		}

		/// <summary>
		/// Returns null unless the dialog is confirmed with OK. A last path ending exactly in
		/// ".csv" is preselected as the file name. Any other last path only sets the start
		/// directory, and with no last path the documents folder is used.
		/// </summary>
		private string GetFilenameToExport(string stLastFilePath) {
			string stFilename = null;
			using (SaveFileDialog dlg = new SaveFileDialog()) {
				dlg.Filter = Strings.AlarmExImportFileFilterCsv_Text;

				dlg.Title = Strings.AlarmExportTitle_Text;
				dlg.DefaultExt = "csv";
				dlg.CheckFileExists = false;
				if (stLastFilePath == null) {
					dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				} else {
					if (Path.GetExtension(stLastFilePath) == ".csv") {
						dlg.FileName = stLastFilePath;
					} else {
						dlg.InitialDirectory = Path.GetDirectoryName(stLastFilePath);
					}
				}

				if (DialogResult.OK == dlg.ShowDialog(APEnvironment.FrameForm)) {
					stFilename = dlg.FileName;
				}
			}
			return stFilename;
		}

		private static string LastAlarmExportFilePath {
			get { return AbstractAlarmsCommand.GetLastFilePath(ALARM_EXPORT_FILE); }
			set { AbstractAlarmsCommand.SetLastFilePath(ALARM_EXPORT_FILE, value); }
		}
	}
}

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands.ExportColumns {
	internal sealed class UndefinedExportColumn : IExportColumn {
		private string _stUndefinedColumnToken;
		internal UndefinedExportColumn(string stUndefinedColumnToken) {
			_stUndefinedColumnToken = stUndefinedColumnToken;
		}
		public EExportColumns ColumnType {
			get {
				return EExportColumns.Undefined;
			}
		}
		public string ColumnHeader {
			get {
				return ColumnType.ToString();
			}
		}
		public object Data {
			get {
				return _stUndefinedColumnToken;
			}
		}
	}

	/// <summary>
	/// Describes one message in one language; its data is a MessageSpecification built from the
	/// message number and the language.
	/// </summary>
	[DebuggerDisplay("{ColumnHeader}")]
	internal sealed class MessageExportColumn : IExportColumn {
		internal const int DEFAULT_MESSAGE = 1;
		internal const string DEFAULT_LANGUAGE = "";
		int							_iWhichMessage;
		string						_stLanguage;
		internal MessageExportColumn(int iWhichMessage, string stLanguage) {
			_iWhichMessage = iWhichMessage;
			_stLanguage = stLanguage;
		}
		/// <summary>
		/// Message n from 2 on maps to enum value 19 + (n - 2), so message 2 gives 19 and message 3
		/// gives 20.
		/// </summary>
		public EExportColumns ColumnType {
			get {
				if (DEFAULT_MESSAGE == _iWhichMessage) {
					return EExportColumns.Message;
				}
				return (EExportColumns)(19 + (_iWhichMessage - 2));
			}
		}
		/// <summary>
		/// A null or empty language gives the plain enum name; otherwise the language follows an
		/// underscore, e.g. "Message_de".
		/// </summary>
		public string ColumnHeader {
			get {
				if (string.IsNullOrEmpty(_stLanguage)) {
					return ColumnType.ToString();
				}
				return string.Format("{0}_{1}", ColumnType.ToString(), _stLanguage);
			}
		}
		public object Data {
			get {
				return new MessageSpecification(_iWhichMessage, _stLanguage);
			}
		}

	}

	/// <summary>
	/// A numbered details column: the header appends the index to "Details", e.g. "Details3", and
	/// the data is the index itself.
	/// </summary>
	[DebuggerDisplay("{ColumnHeader}")]
	internal sealed class DetailsSectionExportColumn : IExportColumn {
		int						_iIndex;
		internal DetailsSectionExportColumn(int iIndex) {
			_iIndex = iIndex;
		}
		public EExportColumns ColumnType {
			get {
				return EExportColumns.Details;
			}
		}
		public string ColumnHeader {
			get {
				return ColumnType.ToString() + _iIndex;
			}
		}
		public object Data {
			get {
				return _iIndex;
			}
		}

	}

	[DebuggerDisplay("{ColumnHeader}")]
	internal sealed class SimpleExportColumn : IExportColumn {
		EExportColumns	_eType;
		internal SimpleExportColumn(EExportColumns eType) {
			_eType = eType;
		}
		public EExportColumns ColumnType {
			get {
				return _eType;
			}
		}
		public string ColumnHeader {
			get {
				return _eType.ToString();
			}
		}
		public object Data {
			get { return null; }
		}
	}
}

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands.Messages {
	/// <summary>
	/// Export messages are not tied to a project, object or text position: the handle is -1, the
	/// GUID is empty and all positions are zero.
	/// </summary>
	internal sealed class AlarmExportMessage : IMessage {

		private string _stMessage;
		private Severity _eSeverity;

		internal AlarmExportMessage(string stMessage, Severity eSeverity) {
			_stMessage = stMessage;
			_eSeverity = eSeverity;
		}

		#region IMessage Members

		public int ProjectHandle {
			get { return -1; }
		}

		public Guid ObjectGuid {
			get { return Guid.Empty;; }
		}

		public long Position {
			get { return 0; }
		}

		public short PositionOffset {
			get { return 0; }
		}

		public short Length {
			get { return 0; }
		}

		public string Text {
			get { return _stMessage; }
		}

		public Severity Severity {
			get { return _eSeverity; }
		}

		#endregion
	}

	/// <summary>
	/// The private constructor makes Singleton the only instance, and the export uses it both to
	/// add and to clear its messages.
	/// </summary>
	[TypeGuid("{8BF6B74B-91BE-43C7-9C61-6A2344B7DD0B}")]
	internal sealed class ExportMessageCategory : IMessageCategory {

		private ExportMessageCategory() {
		}

		internal static readonly IMessageCategory Singleton = new ExportMessageCategory();

		#region IMessageCategory Members

		public Icon Icon {
			get { return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.AlarmConfigurationObjects.Resources.AlarmSmall.ico"); }
		}

		public string Text {
			get {
				return Strings.ExportMessageCategory;
			}
		}

		#endregion
	}
}
