/*
 * Imports alarms from a delimited text file into the alarm group editor that is in front, together
 * with a text list that holds their message texts. ExecuteBatch asks for a file with
 * GetFilenameToImport, passes it to Import with the controller's alarm classes, and then passes
 * the alarms and the dumped text list to the controller. Import treats the first non-empty line
 * that does not start with "#" as the header and turns it into column descriptors, then builds one
 * alarm and its text list rows for each later data line. Every problem goes into the shared
 * message storage under ImportMessageCategory, which Import clears at the start. If errors or
 * warnings were found, the user decides whether the result is still imported. A successful import
 * stores the file path, so the next file dialog starts from it.
 */
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands.Messages;
using PELTELOR.ElreVia.AlarmConfigurationEditors.Common;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands
{
    using PELTELOR.ElreVia.AlarmConfigurationObjects;
    using PELTELOR.ElreVia.Core;
    using PELTELOR.ElreVia.Core.Components;
    using PELTELOR.ElreVia.Core.Messages;
    using PELTELOR.ElreVia.Core.OnlineHelp;
    using PELTELOR.ElreVia.Utilities;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using PELTELOR.ElreVia.Core.CommonServices;
    using PELTELOR.ElreVia.TextList;
    using System.Drawing;

    /// <summary>
    /// Command class for the alarm group editor. The Guid property returns what Utils.GetTypeGuid
    /// gives for this type, which carries the TypeGuid attribute below.
    /// </summary>
    [TypeGuid("{1714CCD5-ECCB-4DCC-B9A5-F2619B03BB06}")]
    [AssociatedOnlineHelpTopic("ELREVIA.chm::/_cds_obj_alarm_group.htm")]
    sealed class ImportAlarmsCommand : AbstractAlarmsCommand
    {
        #region Constants

        /// <summary>
        /// Key under which the base class stores the path of the last imported file, read and
        /// written through LastAlarmImportFilePath.
        /// </summary>
        static readonly String ALARM_IMPORT_FILE = "LastAlarmImportFile";
        /// <summary>
        /// Stored as the line and column of import messages that refer to no particular cell of the
        /// file.
        /// </summary>
        static int UNDEFINED = -1;
        static readonly String[] BATCH_COMMAND = new String[] { "AlarmConfig", "importAlarms" };
        #endregion

        #region Properties

        /// <summary>
        /// Gets the type guid of the command.
        /// </summary>
        internal static Guid Guid
        {
            get { return Utils.GetTypeGuid(typeof(ImportAlarmsCommand)); }
        }

        public override string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }
        /// <summary>
        /// Gets a UI-friendly description of the command.
        /// </summary>
        public override string Description
        {
            get { return Strings.ImportAlarmsCommandDescription; }
        }

        /// <summary>
        /// Returns <see langword="true"/> if the command is visible in the context menu.
        /// </summary>
        public override bool IsVisible(bool bContextMenu)
        {
            // The command shows up only in the context menu, and only when the frame has an editor
            // view in front that is also the active view and is an alarm group editor view. If any
            // of these conditions fails, the command is hidden.
            return bContextMenu
                && APEnvironment.Engine.Frame != null
                && APEnvironment.Engine.Frame.EditorViewInFront != null
                && APEnvironment.Engine.Frame.EditorViewInFront == APEnvironment.Engine.Frame.ActiveView
                && APEnvironment.Engine.Frame.EditorViewInFront is AlarmGroupObjectEditorView;
        }
     
        /// <summary>
        /// When the command is called in batch mode, this method is called
        /// with the arguments of the command.
        /// </summary>
        public override void ExecuteBatch(String[] arguments)
        {
            // If the stored path is not syntactically valid, it is dropped, and the file dialog
            // then opens in the user's Personal folder as if no file had been imported before.
            String stFilePath = LastAlarmImportFilePath;
            if (!IsSyntacticallyValidPath(stFilePath))
            {
                stFilePath = null;
            }
            // Returns null if the user cancels the dialog, and in that case nothing further
            // happens.
            String stFilePathToImport = this.GetFilenameToImport(stFilePath);

            if (!String.IsNullOrEmpty(stFilePathToImport))
            {
                try
                {
                    // The editor view in front is checked again at run time. When it is not an
                    // alarm group editor, or when its controller is of another type, the command
                    // silently does nothing.
                    if (APEnvironment.Engine.Frame != null &&
                        APEnvironment.Engine.Frame.EditorViewInFront != null &&
                        APEnvironment.Engine.Frame.EditorViewInFront is AlarmGroupObjectEditorView)
                    {
                        AlarmGroupObjectEditorController controller = (APEnvironment.Engine.Frame.EditorViewInFront as AlarmGroupObjectEditorView).GetController() as AlarmGroupObjectEditorController;

                        if (controller != null)
                        {
                            IAlarm[] alarms = null;
                            ITextListObject textlist = null;
                            // The controller's alarm classes are the only classes that Class cells
                            // can name. Import returns false on a read failure or when the user
                            // declines the error prompt, and then nothing is applied.
                            if (Import(stFilePathToImport, controller.AlarmClasses, out alarms, out textlist))
                            {
                                // textlist stays null when the file has no header line, for
                                // example when it is empty or holds only comments. Such a file
                                // counts as success, so its path is still stored, but no alarms
                                // are passed on.
                                if (alarms != null && textlist != null)
                                {
                                    StringBuilder sb = new System.Text.StringBuilder();
                                    StringWriter writer = new StringWriter(sb);
                                    // The whole text list is written into the string builder. Its
                                    // serialized text is handed to the controller together with
                                    // the alarm objects.
                                    textlist.Dump(writer);

                                    String stALIX = sb.ToString();

                                    controller.ImportAlarms(alarms, stALIX);
                                }

                                //Import was successful, remember the file path.
                                LastAlarmImportFilePath = stFilePathToImport;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception thrown while the alarms are applied is shown as one fatal
                    // message that has no line or column.
                    APEnvironment.MessageStorage.AddMessage(
                    ImportMessageCategory.Singleton,
                        new AlarmImportMessage(ex.Message, Severity.FatalError, UNDEFINED, UNDEFINED));
                }
            }
        }

        /// <summary>
        /// Gets the unique name of the command.
        /// </summary>
        public override string Name
        {
            get { return Strings.ImportAlarmsCommandName; }
        }

        /// <summary>
        /// Gets the small icon of the command.
        /// </summary>
        public override Icon SmallIcon
        {
            get { return Utils.GetIcon("ImportAlarmsSmall"); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reads the file given by stFilePath and sets alarms to one alarm for each data line. It
        /// sets textlist to one text row for each accepted ID, plus one row for each additional
        /// message. It returns false when reading throws or when the user rejects a result that has
        /// errors or warnings. Both out values start as null, so a caller can detect a missing
        /// header or a failed read.
        /// </summary>
        internal bool Import(String stFilePath, IAlarmClassObject[] alarmClasses, out IAlarm[] alarms, out ITextListObject textlist)
        {
            alarms = null;
            textlist = null;
            Boolean bResult = true;
            ITextListObject3 textList3 = null;

            // Clears the messages of earlier imports, so the message list shows only this file's
            // problems. The closing AlarmImportFinalMessage then sums up only this run.
            APEnvironment.MessageStorage.ClearMessages(ImportMessageCategory.Singleton);
            Boolean bWarning = false, bError = false;

            try
            {
                // The file is opened read-only with FileShare.ReadWrite, so it can be read while
                // another program still has it open for writing.
                using (AuthFileStream fileStream = new AuthFileStream(
                    stFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The true argument makes the reader detect the encoding from a byte order
                    // mark. A file without a BOM is read with the reader's default UTF-8.
                    using (StreamReader streamReader = new StreamReader(fileStream,true))
                    {
                        // Splitting with StringSplitOptions.None keeps empty tokens, so two
                        // delimiters in a row still take up one position and the cells stay lined
                        // up with the header's columns.
                        String[] delimiter = new String[] { DELIMITER };
                        // rowNo counts only the lines that were processed, so rowNo 0 is the
                        // header. line counts every physical line read, including blank and
                        // comment lines, and is the zero-based line index written into messages.
                        int rowNo = 0;
                        int line = 0;

                        #region Analyze CSV
                        IExportColumn[] columns = null;

                        //The maximum latch variable specified in the CSV file.
                        //It will be at least 2 because 'Latch1' is the first.
                        int maxLatch = 2;
                        // Largest message number needed per alarm. Message 1 always exists, and
                        // each additional message column can raise this value, starting at 2.
                        int maxMessage = 1;

                        IObservationType[] observationsTypes = APEnvironment.CreateObservationTypeFactory().SupportedInstances;
                        Dictionary<String, IObservationType> observationTypeByName = new Dictionary<string, IObservationType>();
                        foreach (IObservationType type in observationsTypes)
                        {
                            // Observation types are looked up by the string form of their Type.
                            // Two supported types with the same string would make Dictionary.Add
                            // throw, and that is reported as a fatal error by the catch below.
                            observationTypeByName.Add(type.Type.ToString(), type);
                        }

                        Dictionary<String, IAlarmClassObject> classByName = new Dictionary<string, IAlarmClassObject>();

                        // Without alarm classes the import still goes on, but classByName stays
                        // empty, so every Class cell fails its lookup. Setting bWarning makes sure
                        // the user is prompted before the import is used.
                        if (alarmClasses == null)
                        {
                            bWarning = true;
                            APEnvironment.MessageStorage.AddMessage(
                                ImportMessageCategory.Singleton,
                                new AlarmImportMessage(Strings.ImportNoAlarmClassesAvailable_Error, Severity.Error, UNDEFINED, UNDEFINED));
                        }
                        else
                        {
                            for (int f = 0; f < alarmClasses.Length; f++)
                            {
                                //Empty class name is not possible, so no special handling needed
                                classByName.Add(alarmClasses[f].MetaObject.Name, alarmClasses[f]);
                            }
                        }

                        // Used as a set of the IDs accepted so far, to reject duplicates. Only the
                        // keys matter.
                        Dictionary<string, object> ids = new Dictionary<string, object>();

                        // Maps each language named in a header Message column to its index in a
                        // row's LanguageTexts. Indexes go up in the order the languages appear, so
                        // the first language gets 0. iNumLangs is the next free index.
                        Dictionary<String, int> languages = new Dictionary<String, int>();
                        int iNumLangs = 0;

                        // rowMessages is the text list row of the current alarm's main message,
                        // and rowMessagesAdd holds its rows for additional messages. IdRow is the
                        // index of the last row added to the text list. It starts at -1, so the
                        // first AddEmptyRow is reached at index 0.
                        ITextListRow rowMessages = null;
                        ITextListRow[] rowMessagesAdd = null;
                        int IdRow = -1;
                        List<IAlarm> importAlarms = new List<IAlarm>();
                        // Set only by the header checks. Once set, reading stops right after the
                        // header.
                        Boolean bAbort = false;

                        string stLine = null;
                        IAlarm alActual = null;
                        // The loop runs once more after ReadLine returns null. That last pass only
                        // increments line, and the condition below then ends it.
                        do
                        {
                            stLine = streamReader.ReadLine();
                            if ((!String.IsNullOrEmpty(stLine)) && (!stLine.StartsWith("#")))
                            {
                                String[] splitLine = stLine.Split(delimiter, StringSplitOptions.None);

                                // The first processed line is the header. It defines the columns
                                // that every later data line is read against.
                                if (rowNo == 0)
                                {
                                    //Analyzing the first data line
                                    List<IExportColumn> tempColumns = new List<IExportColumn>();
                                    // A new text list is created when the header is found.
                                    // textList3 is null if the object does not support
                                    // ITextListObject3, and then the additional message and
                                    // extended latch columns are ignored.
                                    textlist = APEnvironment.CreateTextListObject();
                                    textList3 = textlist as ITextListObject3;
                                    int posObservationType = -1;
                                    int posDetails = -1;
                                    // Holds one checker per additional message number. Each
                                    // checker collects the header positions of that message's
                                    // default and language columns, to check their order.
                                    Dictionary<int, MessageColumnOrderCheck> columnOrderChecks = new Dictionary<int, MessageColumnOrderCheck>();

                                    for (int f = 0; f < splitLine.Length; f++)
                                    {
                                        IExportColumn column = ExportColumnFactory.Instance.CreateInstance(splitLine[f], 6);

                                        // An unrecognised header cell is reported and left out of
                                        // tempColumns, so it gets no entry in columns.
                                        if (column.ColumnType == EExportColumns.Unknown)
                                        {
                                            object oData = column.Data;
                                            string stName = null;
                                            if (oData != null)
                                            {
                                                stName = oData.ToString();
                                            }

                                            bError = true;
                                            APEnvironment.MessageStorage.AddMessage(
                                                ImportMessageCategory.Singleton,
                                                new AlarmImportMessage(String.Format(Strings.ImportUnknownColumn_Error, stName), Severity.Error, line, f));
                                            continue;
                                        }

                                        tempColumns.Add(column);

                                        String stLang = null;
                                        switch (column.ColumnType)
                                        {
                                            case EExportColumns.Message:
                                                stLang = (column.Data as MessageSpecification).Language;
                                                // A Message column without a language fills the
                                                // row's Default text.
                                                if (String.IsNullOrEmpty(stLang))
                                                {
                                                    //No problem, default message will be filled -> no action
                                                    break;
                                                }

                                                // The same language named twice is reported but not
                                                // registered again, so both columns write to the
                                                // same LanguageTexts slot.
                                                if (languages.ContainsKey(stLang))
                                                {
                                                    bError = true;
                                                    APEnvironment.MessageStorage.AddMessage(
                                                        ImportMessageCategory.Singleton,
                                                        new AlarmImportMessage(String.Format(Strings.ImportDuplicateLanguage_Error, stLang), Severity.Error, line, f));
                                                }
                                                else
                                                {
                                                    languages.Add(stLang, iNumLangs);
                                                    textlist.AddLanguage(stLang);
                                                    iNumLangs++;
                                                }

                                                break;
                                            case EExportColumns.ObservationType:
                                                // The ObservationType and Details positions are
                                                // header token indexes. They are used only for the
                                                // required-column and order checks below.
                                                posObservationType = f;
                                                break;
                                            case EExportColumns.Details:
                                                posDetails = f;
                                                break;
                                            default:
                                                // Additional message columns are recorded for each
                                                // message number. A language of "" marks the default
                                                // column. A null language is not equal to "" and so
                                                // counts as a language column.
                                                if (EExportColumns.AddMsg1Default <= column.ColumnType && column.ColumnType <= EExportColumns.AddMsg7Default)
                                                {
                                                    MessageSpecification msgSpec = column.Data as MessageSpecification;
                                                    stLang = msgSpec.Language;
                                                    int whichMsg = msgSpec.WhichMessage;

                                                    MessageColumnOrderCheck msgCheck = null;
                                                    if (!columnOrderChecks.TryGetValue(whichMsg, out msgCheck))
                                                    {
                                                        msgCheck = new MessageColumnOrderCheck(whichMsg);
                                                        columnOrderChecks.Add(whichMsg, msgCheck);
                                                    }
                                                    if ("".Equals(stLang))
                                                    {
                                                        msgCheck.SetDefaultLanguagePosition(f);
                                                    }
                                                    else
                                                    {
                                                        msgCheck.SetLanguagePosition(f);
                                                    }
                                                }
                                                break;
                                        }
                                    }

                                    // A missing ObservationType or Details column sets bAbort, so
                                    // no data lines are read at all.
                                    if (posObservationType < 0)
                                    {
                                        bError = true;
                                        bAbort = true;
                                        //Negative value indicates invalid column
                                        APEnvironment.MessageStorage.AddMessage(
                                            ImportMessageCategory.Singleton,
                                            new AlarmImportMessage(String.Format(Strings.ImportRequiredColumnMissing_Error, EExportColumns.ObservationType.ToString()), Severity.Error, line, UNDEFINED));
                                    }

                                    if (posDetails < 0)
                                    {
                                        bError = true;
                                        bAbort = true;
                                        //Negative value indicates invalid column
                                        APEnvironment.MessageStorage.AddMessage(
                                            ImportMessageCategory.Singleton,
                                            new AlarmImportMessage(String.Format(Strings.ImportRequiredColumnMissing_Error, EExportColumns.Details.ToString()), Severity.Error, line, UNDEFINED));
                                    }

                                    //Additional validation only if previous validation step succeded
                                    if (0 <= posObservationType && 0 <= posDetails && posDetails < posObservationType)
                                    {
                                        bError = true;
                                        bAbort = true;
                                        APEnvironment.MessageStorage.AddMessage(
                                            ImportMessageCategory.Singleton,
                                            new AlarmImportMessage(String.Format(Strings.ImportWrongColumnOrder_Error, EExportColumns.ObservationType.ToString(), EExportColumns.Details.ToString()), Severity.Error, line, UNDEFINED));
                                    }

                                    // The loop below looks for the largest latch position and the
                                    // largest message number in the header. Each data alarm is
                                    // then sized once for these before its cells are read.
                                    columns = tempColumns.ToArray();
                                    for (int f = 0; f < columns.Length; ++f)
                                    {
                                        if (EExportColumns.Latch1 <= columns[f].ColumnType && columns[f].ColumnType <= EExportColumns.Latch8)
                                        {
                                            // Latch1 maps to latch position 1 and Latch2 to 2, the
                                            // fixed LatchVariable1/LatchVariable2 properties; e.g.
                                            // the column two after Latch1 gives position 3.
                                            // maxLatch starts at 2, so with no extended latch
                                            // columns no extra variables are added.
                                            int iLatchPos = (1 + (int)columns[f].ColumnType - (int)EExportColumns.Latch1);
                                            maxLatch = Math.Max(maxLatch, iLatchPos);
                                        }
                                        else if (EExportColumns.AddMsg1Default <= columns[f].ColumnType && columns[f].ColumnType <= EExportColumns.AddMsg7Default)
                                        {
                                            // AddMsg1Default itself gives 2, because message 1 is
                                            // the main message. A column type n enum positions
                                            // after AddMsg1Default gives 2 + n. maxMessage keeps
                                            // the largest of these values.
                                            int iMessagePos = (2 + (int)columns[f].ColumnType - (int)EExportColumns.AddMsg1Default);
                                            maxMessage = Math.Max(maxMessage, iMessagePos);
                                        }
                                    }

                                    // Any additional message whose columns fail the order check
                                    // aborts the import. The error points at that message's
                                    // default column position.
                                    foreach (MessageColumnOrderCheck orderCheck in columnOrderChecks.Values)
                                    {
                                        if (!orderCheck.IsValid)
                                        {
                                            bError = true;
                                            bAbort = true;

                                            APEnvironment.MessageStorage.AddMessage(
                                                ImportMessageCategory.Singleton,
                                                new AlarmImportMessage(String.Format(Strings.ImportWrongColumnOrderAdditionalMessage_Error, orderCheck.WhichMessage), Severity.Error, line, orderCheck.DefaultLanguagePosition));
                                        }
                                    }
                                }
                                else
                                {
                                    //Fill data
                                    //If there is a current alarm and its observation type is null, we set Undefined Observation Type as new observation type.
                                    if (alActual != null && alActual.ObservationType == null)
                                    {
                                        // This runs only when a new data line starts, so it gives
                                        // the preceding alarm a placeholder type named "???" when
                                        // its line set no observation type.
                                        alActual.ObservationType = new UndefinedObservationType("???");
                                    }
                                    // The alarm is added to the result list right away, so it is
                                    // imported even if its cells cause errors.
                                    alActual = APEnvironment.CreateAlarm();
                                    IAlarm3 ala3 = alActual as IAlarm3;
                                    importAlarms.Add(alActual);
                                    if (ala3 != null)
                                    {
                                        // Latch variables 1 and 2 exist on every alarm, so only
                                        // positions 3 up to maxLatch are added. For example, a
                                        // maxLatch of 4 means two calls.
                                        if (maxLatch > 2)
                                        {
                                            for (int f = 3; f <= maxLatch; ++f)
                                            {
                                                ala3.AddLatchVariable();
                                            }
                                        }

                                        // Message 1 exists on every alarm. A maxMessage of 3 adds
                                        // messages 2 and 3 with two calls.
                                        if (maxMessage > 1)
                                        {
                                            for (int f = 2; f <= maxMessage; ++f)
                                            {
                                                ala3.AddMessage();
                                            }
                                        }
                                    }

                                    // Holds the observation type created by this line's
                                    // ObservationType cell. It stays null if that cell is missing
                                    // or unknown, and the Details case checks it for that.
                                    IObservationType observationType = null;

                                    int iDelimiteroffset;
                                    // The step is normally 1, but the Details case sets it to the
                                    // number of tokens it has used up, so the loop goes past all
                                    // of them at once.
                                    for (int f = 0; f < splitLine.Length; f += iDelimiteroffset)
                                    {
                                        iDelimiteroffset = 1;

                                        // Tokens past the header's column count are checked in the
                                        // else branch. There, only tokens that are not empty count
                                        // as errors, so trailing delimiters are allowed.
                                        if (f < columns.Length)
                                        {
                                            switch (columns[f].ColumnType)
                                            {
                                                case EExportColumns.Class:

                                                    IAlarmClassObject clssObj = null;
                                                    // Class names must match an alarm class's MetaObject
                                                    // name exactly. If no class matches, the alarm keeps
                                                    // its default class and an error is reported.
                                                    if (classByName.TryGetValue(splitLine[f], out clssObj))
                                                    {
                                                        alActual.SetAlarmClass(clssObj);
                                                    }
                                                    else
                                                    {
                                                        bError = true;
                                                        APEnvironment.MessageStorage.AddMessage(
                                                            ImportMessageCategory.Singleton,
                                                            new AlarmImportMessage(String.Format(Strings.ImportUnknownAlarmClass_Error, splitLine[f]), Severity.Error, line, f));
                                                    }
                                                    break;
                                                case EExportColumns.Deactivation:
                                                    alActual.Deactivation = splitLine[f];
                                                    break;
                                                case EExportColumns.Details:
                                                    {
                                                        int startpos = f;
                                                        //only fill 6 columns of "details" at the most - the rest needs to be ignored
                                                        int iColCnt = 0;
                                                        // Details takes at most six tokens, and fewer when
                                                        // the line ends sooner. For example, a line of 10
                                                        // tokens with Details at index 3 gives 3 + 6 < 10,
                                                        // so tokens 3 to 8 are used and the next column read
                                                        // is 9. With 7 tokens, 7 - 3 = 4 tokens are used.
                                                        if (startpos + 6 < splitLine.Length)
                                                        {
                                                            iColCnt = 6;
                                                        }
                                                        else
                                                        {
                                                            iColCnt = splitLine.Length - startpos;
                                                        }
                                                        String[] remainingTokens = new String[iColCnt];
                                                        Array.Copy(splitLine, startpos, remainingTokens, 0, iColCnt);
                                                        iDelimiteroffset = iColCnt;

                                                        ISupportSimpleCsvImport importable = alActual.ObservationType as ISupportSimpleCsvImport;

                                                        // observationType is only set by the ObservationType
                                                        // column of the current row, which the header check
                                                        // requires to come before Details. If that row's
                                                        // type name was unknown, observationType stays null
                                                        // and the details are not parsed.
                                                        // importable is null when the type does not
                                                        // implement ISupportSimpleCsvImport; that case has
                                                        // already been reported as an error at the
                                                        // ObservationType column.
                                                        if (observationType != null && importable != null)
                                                        {
                                                            // The line index and the start column are passed on,
                                                            // so that the messages returned by the observation
                                                            // type can point at the right cells.
                                                            ICollection<IMessage> errorsAndWarnings = importable.FillFromCsv(remainingTokens, line, startpos);
                                                            if (errorsAndWarnings != null)
                                                            {
                                                                foreach (IMessage msg in errorsAndWarnings)
                                                                {
                                                                    APEnvironment.MessageStorage.AddMessage(ImportMessageCategory.Singleton, msg);

                                                                    // Each returned message is stored, and its severity
                                                                    // raises the warning or error flag. This decides
                                                                    // whether the user is prompted at the end.
                                                                    if (Severity.Warning == msg.Severity)
                                                                    {
                                                                        bWarning = true;
                                                                    }
                                                                    if (Severity.Error == msg.Severity)
                                                                    {
                                                                        bError = true;
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        break;
                                                    }
                                                case EExportColumns.HigherPrioAlarm:
                                                    alActual.HigherPrioAlarm = splitLine[f];
                                                    break;
                                                case EExportColumns.ID:
                                                    // tempID is used again in the Message cases, as the
                                                    // language index found in languages.
                                                    int tempID = 0;

                                                    // A duplicate ID makes the alarm keep no ID. It also
                                                    // clears rowMessages, so the Message cells of this
                                                    // line are dropped instead of writing to another
                                                    // alarm's row.
                                                    if (ids.ContainsKey(splitLine[f]))
                                                    {
                                                        bError = true;
                                                        APEnvironment.MessageStorage.AddMessage(
                                                            ImportMessageCategory.Singleton,
                                                            new AlarmImportMessage(String.Format(Strings.ImportDuplicateAlarmID_Error, splitLine[f]), Severity.Error, line, f));
                                                        rowMessages = null;
                                                    }
                                                    else
                                                    {
                                                        // An ID that fails validation is reported but still
                                                        // used and still gets a text list row. It is
                                                        // therefore imported if the user accepts the errors.
                                                        if (!Utils.IsValidAlarmID(splitLine[f]))
                                                        {
                                                            bError = true;
                                                            APEnvironment.MessageStorage.AddMessage(
                                                                ImportMessageCategory.Singleton,
                                                                new AlarmImportMessage(String.Format(Strings.InvalidID_Error, splitLine[f]), Severity.Error, line, f));
                                                        }

                                                        alActual.ID = splitLine[f];
                                                        ids.Add(splitLine[f], null);
                                                        // Each accepted ID adds a text list row whose ID
                                                        // matches the alarm's ID. That row holds the alarm's
                                                        // main message texts.
                                                        textlist.AddEmptyRow();
                                                        IdRow++;
                                                        rowMessages = textlist.GetTextListRowAt(IdRow);
                                                        rowMessages.ID = splitLine[f];

                                                        // For maxMessage 3, two more rows are added, for
                                                        // messages 2 and 3, at rowMessagesAdd[0] and [1].
                                                        // The alarm gets each row's ID through SetMessageID,
                                                        // so its additional messages are linked to their
                                                        // texts.
                                                        if (1 < maxMessage && ala3 != null)
                                                        {
                                                            rowMessagesAdd = new ITextListRow[maxMessage - 1];
                                                            for (int m = 2; m <= maxMessage; ++m)
                                                            {
                                                                String stId = Utils.GetAdditionalTextID(ala3, m);
                                                                textlist.AddEmptyRow();
                                                                IdRow++;
                                                                rowMessagesAdd[m - 2] = textlist.GetTextListRowAt(IdRow);
                                                                rowMessagesAdd[m - 2].ID = stId;
                                                                ala3.SetMessageID(m, stId);
                                                            }
                                                        }
                                                    }
                                                    break;
                                                case EExportColumns.Latch1:
                                                    alActual.LatchVariable1 = splitLine[f];
                                                    break;
                                                case EExportColumns.Latch2:
                                                    alActual.LatchVariable2 = splitLine[f];
                                                    break;
                                                case EExportColumns.Message:
                                                    // Without an accepted ID on this line there is no
                                                    // text row, and the message text is thrown away.
                                                    if (rowMessages == null)
                                                    {
                                                        break;
                                                    }

                                                    String stLanguage = (columns[f].Data as MessageSpecification).Language;
                                                    if (String.IsNullOrEmpty(stLanguage))
                                                    {
                                                        rowMessages.Default = splitLine[f];
                                                    }
                                                    else
                                                    {
                                                        ArrayList lang = rowMessages.LanguageTexts;
                                                        // Only languages registered from the header have a
                                                        // slot. Its index picks the entry in LanguageTexts
                                                        // to overwrite.
                                                        if (languages.TryGetValue(stLanguage, out tempID))
                                                        {
                                                            lang[tempID] = splitLine[f];
                                                        }
                                                    }
                                                    break;
                                                case EExportColumns.MinPendingTime:
                                                    alActual.MinPendingTime = splitLine[f];
                                                    break;
                                                case EExportColumns.ObservationType:
                                                    if (observationTypeByName.TryGetValue(splitLine[f], out observationType))
                                                    {
                                                        // NewInstance gives each alarm its own observation
                                                        // type object, which the Details cells of the same
                                                        // line then fill.
                                                        observationType = observationType.NewInstance;
                                                        alActual.ObservationType = observationType;

                                                        if (!(observationType is ISupportSimpleCsvImport))
                                                        {
                                                            bError = true;
                                                            APEnvironment.MessageStorage.AddMessage(
                                                                ImportMessageCategory.Singleton,
                                                                new AlarmImportMessage(String.Format("Class {0} does not implement ISupportSimpleCsvImport", observationType.ToString()), Severity.Error, line, f));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        bError = true;
                                                        APEnvironment.MessageStorage.AddMessage(
                                                            ImportMessageCategory.Singleton,
                                                            new AlarmImportMessage(String.Format(Strings.ImportUnknownObservationType_Error, splitLine[f]), Severity.Error, line, f));
                                                        // An unknown type name is kept as an
                                                        // UndefinedObservationType that carries the name as
                                                        // written. Because observationType stays null, the
                                                        // Details cells of this line are not parsed.
                                                        alActual.ObservationType = new UndefinedObservationType(splitLine[f]);
                                                    }
                                                    break;
                                                default:
                                                    //only applicable for IAlarm3
                                                    if (ala3 == null || textList3 == null)
                                                    {
                                                        break;
                                                    }

                                                    if (EExportColumns.Latch1 <= columns[f].ColumnType && columns[f].ColumnType <= EExportColumns.Latch8)
                                                    {
                                                        // Same position formula as in the header scan.
                                                        // Latch1 gives 1, and a column two enum positions
                                                        // after it gives 3.
                                                        int iLatchPos = (1 + (int)columns[f].ColumnType - (int)EExportColumns.Latch1);
                                                        ala3.SetLatchVariable(iLatchPos, splitLine[f]);
                                                    }
                                                    else if (EExportColumns.AddMsg1Default <= columns[f].ColumnType && columns[f].ColumnType <= EExportColumns.AddMsg7Default)
                                                    {
                                                        MessageSpecification msgSpec = columns[f].Data as MessageSpecification;
                                                        String stLanguageAdd = msgSpec.Language;
                                                        // Subtracting 2 turns the message number into an
                                                        // index of rowMessagesAdd, so a WhichMessage of 2
                                                        // selects the first additional row.
                                                        int whichMsg = msgSpec.WhichMessage - 2;

                                                        ITextListRow rowMessagesAddMsg = null;
                                                        // rowMessagesAdd can be null, for example when no ID
                                                        // has been accepted yet. In that case the cell is
                                                        // skipped.
                                                        if (rowMessagesAdd != null && whichMsg < rowMessagesAdd.Length)
                                                        {
                                                            rowMessagesAddMsg = rowMessagesAdd[whichMsg];
                                                        }

                                                        if (rowMessagesAddMsg != null)
                                                        {
                                                            // As in the header scan, a language of "" writes the
                                                            // default text, and any other language writes its
                                                            // slot in LanguageTexts.
                                                            if ("".Equals(stLanguageAdd))
                                                            {
                                                                rowMessagesAddMsg.Default = splitLine[f];
                                                            }
                                                            else
                                                            {
                                                                ArrayList lang = rowMessagesAddMsg.LanguageTexts;
                                                                if (languages.TryGetValue(stLanguageAdd, out tempID))
                                                                {
                                                                    lang[tempID] = splitLine[f];
                                                                }
                                                            }

                                                        }
                                                    }
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Empty tokens past the last header column are
                                            // allowed, so only non-empty text there is an error.
                                            if (!String.IsNullOrEmpty(splitLine[f]))
                                            {
                                                bError = true;
                                                APEnvironment.MessageStorage.AddMessage(
                                                    ImportMessageCategory.Singleton,
                                                    new AlarmImportMessage(String.Format(Strings.ImportUnusedToken_Error, splitLine[f]), Severity.Error, line, f));
                                            }
                                        }
                                    }
                                }
                                // Incremented only for processed lines, so blank and comment lines
                                // never become the header.
                                rowNo++;
                            }
                            // Incremented for every line read, so message positions match the
                            // physical line index in the file.
                            line++;
                        } while (!bAbort && (stLine != null));

                        // Reached only when reading finishes without an exception. After an early
                        // abort caused by the header, the array is empty.
                        alarms = importAlarms.ToArray();
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading, such as a missing file or a failed dictionary
                // insert, becomes one fatal message. The import then counts as failed, and alarms
                // stays null.
                APEnvironment.MessageStorage.AddMessage(
                    ImportMessageCategory.Singleton,
                    new AlarmImportMessage(ex.Message, Severity.FatalError, UNDEFINED, UNDEFINED));
                bResult = false;
            }
            // The final summary message is always stored, even after an exception. The prompt
            // appears only if reading succeeded and there was at least one warning or error. Its
            // default answer is No, and choosing No discards the import.
            bool bPrompt = bError || bWarning;
            APEnvironment.MessageStorage.AddMessage(ImportMessageCategory.Singleton, new AlarmImportFinalMessage(bWarning, bError));
            if (bResult && bPrompt)
            {
                if (PromptResult.No == APEnvironment.MessageService.Prompt(Strings.ImportAlarmsPrompt_Text, PromptChoice.YesNo, PromptResult.No, "ImportAlarmsPrompt_Text"))
                {
                    bResult = false;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Shows a file dialog for picking the import file and returns the chosen path, or null if
        /// the user cancels. CheckFileExists means only an existing file can be returned.
        /// </summary>
        private String GetFilenameToImport(String stLastFilePath)
        {
            String stFilePathToImport = null;

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Strings.AlarmExImportFileFilterCsv_Text;
                dialog.Title = Strings.AlarmImportTitle_Text;
                dialog.DefaultExt = "csv";
                dialog.CheckFileExists = true;
                if (stLastFilePath == null)
                {
                    // With no earlier path, the dialog starts in the Personal folder.
                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    // The ".csv" comparison is case-sensitive. A stored path ending in ".CSV"
                    // therefore only sets the starting folder and does not preselect the file.
                    if (Path.GetExtension(stLastFilePath) == ".csv")
                    {
                        dialog.FileName = stLastFilePath;
                    }
                    else
                    {
                        dialog.InitialDirectory = Path.GetDirectoryName(stLastFilePath);
                    }
                }

                // The main frame is the dialog's owner, so the dialog stays modal to it.
                if (DialogResult.OK == dialog.ShowDialog(APEnvironment.FrameForm))
                {
                    stFilePathToImport = dialog.FileName;
                }
            }

            return stFilePathToImport;
        }

        /// <summary>
        /// Gets or sets the last file path for importing alarms.
        /// When null is set, the last remembered file path is deleted.
        /// </summary>
        private static String LastAlarmImportFilePath
        {
            // The value is read and written by the base class under the ALARM_IMPORT_FILE key, so
            // the path is kept between runs of this command.
            get { return AbstractAlarmsCommand.GetLastFilePath(ALARM_IMPORT_FILE); }
            set { AbstractAlarmsCommand.SetLastFilePath(ALARM_IMPORT_FILE, value); }
        }
        #endregion Methods
    }
}
