/*
 * Imports written and forced variable values from an encrypted file into a running application.
 * The constructor resolves the application, shows a wait form and subscribes to logout.
 * ImportVars(filePath) decrypts the file and parses the lines of its written and forced sections
 * into ImportVar records. It then converts each value to its variable's type and writes or forces
 * the values in batches, updating the progress bar. Closing the wait form or logging out sets a
 * cancel flag that the batch loop and the conversion check. At the end it shows a success message
 * or a message whose details list the imported or failed names, then closes the wait form.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Evsatro.DiagramEditor.ExportImportOnlineVariables.Forms;
using Evsatro.Devices;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Resources;
using Evsatro.Utilities;
using NetExtensions;

namespace Evsatro.DiagramEditor.ExportImportOnlineVariables
{
    /// <summary>
    /// The name lists and the cancel flag are never reset, so each instance holds the results of a
    /// single import run.
    /// </summary>
    public class ImportOnlineVarsService
    {
        #region Fields

        /// <summary>
        /// Each WriteVariables call gets at most 200 values, and each ForceVariables call at most
        /// 128.
        /// </summary>
        private const int WrittenVariablesImportBufferSize = 200;
        private const int ForcedVariablesImportBufferSize = 128;

        /// <summary>
        /// Static, so only the most recently opened details list is referenced; its closing handler
        /// sets this back to null.
        /// </summary>
        private static ListOfDetails listOfDetailsForm;

        private readonly IMetaObjectStub appStub;
        private readonly IOnlineApplication onlineApp;
        private readonly WaitForm waitForm;
        private readonly List<string> importedVariableNames = new List<string>();
        private readonly List<string> notImportedVariableNames = new List<string>();
        /// <summary>
        /// Set when the wait form closes or the application logs out; remaining batches are then
        /// recorded as not imported instead of being sent.
        /// </summary>
        private bool cancelImport;
        /// <summary>
        /// Guards against handling the form closing twice and stops progress updates to a closed
        /// form.
        /// </summary>
        private bool isWaitFormClosed;

        #endregion


        #region Constructors

        /// <summary>
        /// Shows the wait form straight away; every path through ImportVars(string) closes it
        /// again.
        /// </summary>
        public ImportOnlineVarsService(IMetaObjectStub referenceStub, WaitForm waitForm)
        {
            this.appStub = CodeObject.Finder.GetApplicationFrom(referenceStub);
            this.onlineApp = AP.Deps.OnlineMgr.GetApplication(this.appStub.ObjectGuid);

            this.waitForm = waitForm;
            this.waitForm.FormClosing += this.OnWaitFormClosing;
            var waitFormMessage = string.Format(CultureInfo.InvariantCulture,
                Strings.OnlineVariableImport_WaitFormMessage,
                ProductOEMCustomization.Name);
            this.waitForm.Show(AP.Deps.FrameForm.Handle,
                waitFormMessage,
                Strings.ProjectUpdate_WaitTitle);

            AP.Deps.OnlineMgr.AfterApplicationLogout += this.OnAfterApplicationLogout;
        }

        #endregion


        #region Methods

        /// <summary>
        /// The final Close in ImportVars also passes here, but by then cancelImport has already
        /// been read, so setting it has no effect on the result.
        /// </summary>
        private void OnWaitFormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.isWaitFormClosed)
            {
                return;
            }

            this.isWaitFormClosed = true;
            this.cancelImport = true;
        }

        public void ImportVars(string filePath)
        {
            var fileContent = GetFileContent(filePath);

            // Empty content covers a missing file, a failed decryption and an empty file;
            // GetFileContent has already shown a message for the first two.
            if (string.IsNullOrEmpty(fileContent))
            {
                this.waitForm.Close();
                return;
            }

            var variablesToImport = GetImportVars(fileContent);

            this.ImportVars(variablesToImport);

            // Cancellation takes precedence: its details list what was imported, even if other
            // entries failed.
            if (this.cancelImport)
            {
                var importedVariablesDetailsContent = string.Join(Environment.NewLine, this.importedVariableNames);
                ShowMessageWithDetails(Strings.OnlineVariableImport_ImportCanceled,
                    Strings.OnlineVariableImport_HeaderImportCanceled,
                    importedVariablesDetailsContent);
            }
            else if (this.notImportedVariableNames.Any())
            {
                var notImportedVariablesDetailsContent = string.Join(Environment.NewLine, this.notImportedVariableNames);
                ShowMessageWithDetails(Strings.OnlineVariableImport_ImportFail,
                    Strings.OnlineVariableImport_HeaderImportFail,
                    notImportedVariablesDetailsContent);
            }
            else
            {
                AP.Deps.Engine.MessageService.Information(Strings.OnlineVariableImport_ImportSuccess);
            }

            this.waitForm.Close();
        }

        /// <summary>
        /// Written batches run before forced ones. For example, 450 written and 130 forced entries
        /// give batches of 200, 200, 50, 128 and 2, with totalCount 580.
        /// </summary>
        private void ImportVars(IEnumerable<ImportVar> variablesToImport)
        {
            var writtenValues = variablesToImport.Where(variable => !variable.IsForced);
            var forcedValue = variablesToImport.Where(variable => variable.IsForced);
            var writtenBuffered = writtenValues.Chunk(WrittenVariablesImportBufferSize);
            var forcedBuffered = forcedValue.Chunk(ForcedVariablesImportBufferSize);
            var variablesSetBuffered = writtenBuffered.Concat(forcedBuffered);
            var totalCount = variablesToImport.Count();
            var completedImports = 0;

            foreach (var variableSetToImport in variablesSetBuffered)
            {
                if (this.cancelImport)
                {
                    // After cancellation, each remaining batch is listed by its file names without
                    // any contact with the device.
                    this.notImportedVariableNames.AddRange(variableSetToImport.Select(variable => variable.Name));
                    continue;
                }

                // ImportValueToOnlineVar records its own failures and returns null for them, so
                // only converted watches remain.
                var onlineVars = variableSetToImport
                    .Select(this.ImportValueToOnlineVar)
                    .Where(onlineVar => onlineVar != null)
                    .ToArray();

                if (!onlineVars.Any())
                {
                    continue;
                }

                // Every entry in a batch has the same IsForced value, because the written and
                // forced groups are chunked separately.
                var isForced = variableSetToImport.First().IsForced;
                try
                {
                    if (isForced)
                    {
                        this.onlineApp.ForceVariables(onlineVars);
                    }
                    else
                    {
                        this.onlineApp.WriteVariables(onlineVars);
                    }

                    // Imported names come from the watch through GetName, so they are qualified
                    // and can differ from the text in the file.
                    this.importedVariableNames.AddRange(onlineVars.Select(ExportImportOnlineVarsService.GetName));
                }
                catch (DeviceNotConnectedException)
                {
                    // A disconnect marks every entry of the batch, by its file name, as not
                    // imported.
                    this.notImportedVariableNames.AddRange(variableSetToImport.Select(variable => variable.Name));
                }

                // Each watch is suspended after the write. Progress counts converted entries
                // against the total of parsed entries.
                foreach (var onlineVar in onlineVars)
                {
                    onlineVar.SuspendMonitoring();
                    completedImports++;
                    this.SetWaitFormProgress(completedImports, totalCount);
                }
            }
        }

        /// <summary>
        /// Checks for cancellation, resolves the name in the application, gets or reuses a watch,
        /// requires address information and a matching type, then converts the text into
        /// PreparedValue.
        /// </summary>
        private IOnlineVarRef ImportValueToOnlineVar(ImportVar importVar)
        {
            if (this.cancelImport)
            {
                return null;
            }

            var varRef = AP.Deps.LanguageModelMgr.GetVarReference(this.appStub.ObjectGuid, importVar.Name);
            var onlineVar = ExportImportOnlineVarsService.StartMonitoring(varRef);

            if (onlineVar == null)
            {
                this.notImportedVariableNames.Add(importVar.Name);
                return null;
            }

            var varType = varRef.WatchExpression.Type.Class;
            // The file's TYPE text must equal the string form of the variable's type class,
            // ignoring case; any mismatch rejects the entry.
            var isValidType = varType.ToString().Equals(importVar.Type, StringComparison.OrdinalIgnoreCase);
            if (varRef.AddressInfo == null ||
                !isValidType)
            {
                this.notImportedVariableNames.Add(importVar.Name);
                return null;
            }

            try
            {
                if (varType == TypeClass.T_LREAL || varType == TypeClass.T_REAL)
                {
                    // A comma is swapped for a dot, so "3,5" and "3.5" both parse as 3.5;
                    // "1,000.5" becomes "1.000.5" and fails with a FormatException.
                    var varValue = importVar.Value.Replace(',', '.');
                    onlineVar.PreparedValue = Convert.ToDouble(varValue, CultureInfo.InvariantCulture);
                }
                else if (varType == TypeClass.T_BOOL || varType == TypeClass.T_BIT)
                {
                    // Convert.ToBoolean accepts only "True" or "False" in any case; any other text
                    // throws a FormatException and the entry is rejected.
                    onlineVar.PreparedValue = Convert.ToBoolean(importVar.Value, CultureInfo.InvariantCulture);
                }
                else if (ExportImportOnlineVarsService.IsTimeType(varType))
                {
                    var time = 0L;
                    if (ExportImportOnlineVarsService.Is32BitTimeType(varType))
                    {
                        // Negative text, or a number above 4294967295, throws an OverflowException
                        // here.
                        time = Convert.ToUInt32(importVar.Value, CultureInfo.InvariantCulture);
                    }
                    else if (ExportImportOnlineVarsService.Is64BitTimeType(varType))
                    {
                        // Parsed as unsigned and then cast, so a value above long.MaxValue becomes
                        // negative.
                        time = (long)Convert.ToUInt64(importVar.Value, CultureInfo.InvariantCulture);
                    }

                    switch (varType)
                    {
                        case TypeClass.T_DATE:
                        case TypeClass.T_DT:
                            // DATE and DT are read as seconds since the Unix epoch in UTC: 86400
                            // gives 1970-01-02 00:00:00.
                            DateTime dateFromSeconds = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(time);
                            onlineVar.PreparedValue = dateFromSeconds;
                            break;
                        case TypeClass.T_TOD:
                            // TOD is read as milliseconds from DateTime.MinValue: 3600000 gives
                            // 01:00:00 on day one.
                            DateTime dateFromMilliseconds = new DateTime().AddMilliseconds(time);
                            onlineVar.PreparedValue = dateFromMilliseconds;
                            break;
                        case TypeClass.T_TIME:
                        case TypeClass.T_LTIME:
                            // TIME and LTIME keep the raw number, as do LDATE, LDT and LTOD in the
                            // default branch.
                            onlineVar.PreparedValue = time;
                            break;
                        default:
                            if (varType == TypeClass.T_LDATE || varType == TypeClass.T_LDT || varType == TypeClass.T_LTOD)
                            {
                                onlineVar.PreparedValue = time;
                            }
                            break;
                    }
                }
                else
                {
                    // Any other type is passed on as the unconverted text.
                    onlineVar.PreparedValue = importVar.Value;
                }
            }
            catch(Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                this.notImportedVariableNames.Add(importVar.Name);
                return null;
            }

            return onlineVar;
        }

        private static string GetFileContent(string filePath)
        {
            if (!File.Exists(filePath))
            {
                var caption = string.Format(CultureInfo.InvariantCulture, Strings.OnlineVariableImport_NoExistsImportVariables);
                AP.Deps.Engine.MessageService.Information(caption);
                return string.Empty;
            }

            // The whole file is read, decrypted through SdcConfiguration.DecryptAES, then decoded
            // as UTF-8; a CryptographicException shows a message naming the file and returns empty
            // content.
            var encryptedFileContent = File.ReadAllBytes(filePath);

            try
            {
                var decryptedFileContent = SdcConfiguration.DecryptAES(encryptedFileContent);
                var fileContext = Encoding.UTF8.GetString(decryptedFileContent);
                return fileContext;
            }
            catch (CryptographicException)
            {
                var message = string.Format(CultureInfo.InvariantCulture, 
                    Strings.OnlineVariableImport_DescriptError, Path.GetFileName(filePath));
                AP.Deps.Engine.MessageService.Information(message);
                return string.Empty;
            }
        }

        private static IEnumerable<ImportVar> GetImportVars(string fileContent)
        {
            // With Singleline set, the dot spans newlines, so this takes everything between
            // "#WrittenValues" and "#ForcedValues". Without a ForcedValues marker there is no
            // match and no written values.
            var writtenRegex = new Regex("(?<=#\\bWrittenValues).*(?=#\\bForcedValues)", RegexOptions.Singleline);
            // Lines are split on Environment.NewLine only, so the file's line endings must match
            // the platform's.
            var writtenLines = writtenRegex.Match(fileContent).Value.Trim().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            var forcedRegex = new Regex("(?<=\\bForcedValues).*", RegexOptions.Singleline);
            // Everything after the first "ForcedValues" forms the forced section; splitting on
            // "\0" as well keeps nul characters from forming lines.
            var forcedLines = forcedRegex.Match(fileContent).Value.Trim().Split(new[] { Environment.NewLine, "\0" }, StringSplitOptions.RemoveEmptyEntries);

            // Each line has the form name := value {TYPE = type}: "PLC_PRG.x := 5 {TYPE = T_INT}"
            // yields "PLC_PRG.x", "5" and "T_INT". A part that does not match becomes an empty
            // string.
            const string varNamePattern = ".*(?= := )";
            var varNameRegex = new Regex(varNamePattern);
            const string varValuePattern = "(?<=:= ).*(?= {)";
            var varValueRegex = new Regex(varValuePattern);
            const string varTypePattern = "(?<=\\bTYPE = ).*(?=})";
            var varTypeRegex = new Regex(varTypePattern);

            var importWrittenValues =
                from string line in writtenLines
                let expression = varNameRegex.Match(line).Value
                let value = varValueRegex.Match(line).Value
                let type = varTypeRegex.Match(line).Value
                let isForced = false
                select new ImportVar(expression, value, type, isForced);

            var importForcedValues =
                from string line in forcedLines
                let expression = varNameRegex.Match(line).Value
                let value = varValueRegex.Match(line).Value
                let type = varTypeRegex.Match(line).Value
                let isForced = true
                select new ImportVar(expression, value, type, isForced);

            return importWrittenValues.Concat(importForcedValues);
        }

        /// <summary>
        /// Removes itself on the first logout. If the wait form is still open, it shows an error,
        /// cancels the import and closes the form.
        /// </summary>
        private void OnAfterApplicationLogout(object sender, OnlineEventArgs e)
        {
            if (!this.isWaitFormClosed)
            {
                AP.Deps.Engine.MessageService.Error(Strings.ImportOnlineVarsService_LostConnectionToDevice);
                this.cancelImport = true;
                this.waitForm.Close();
            }

            AP.Deps.OnlineMgr.AfterApplicationLogout -= this.OnAfterApplicationLogout;
        }

        /// <summary>
        /// Passes a handler that opens the details list with the given header and names; the
        /// message service decides when to call it.
        /// </summary>
        private static void ShowMessageWithDetails(string message, string detailsHeader, string detailsContent)
        {
            (AP.Deps.Engine.MessageService as IMessageService5).InformationWithDetails(
            message,
            (s, e) => ShowImportDetails(detailsHeader, detailsContent),
            EventArgs.Empty);
        }

        private static void ShowImportDetails(string header, string content)
        {
            listOfDetailsForm = new ListOfDetails(header, content);
            listOfDetailsForm.FormClosing += OnListOfDetailsFormClosing;
            listOfDetailsForm.Show();
        }

        private static void OnListOfDetailsFormClosing(object sender, FormClosingEventArgs e)
        {
            listOfDetailsForm = null;
        }

        private void SetWaitFormProgress(int part, int whole)
        {
            if (this.isWaitFormClosed)
            {
                return;
            }

            // Integer percentage, so 3 of 8 gives 37. whole is at least 1 here, because progress
            // is set only after a batch with at least one converted watch.
            var percent = 100 * part / whole;
            this.waitForm.ProgressBar = percent;
        }

        #endregion
    }

    /// <summary>
    /// Immutable record of one parsed line. Type holds the TYPE text compared against the
    /// variable's type class, and IsForced selects the force or write path.
    /// </summary>
    public class ImportVar
    {
        #region Constructors

        public ImportVar(string name, string value, string type, bool isForced)
        {
            this.Name = name;
            this.Value = value;
            this.Type = type;
            this.IsForced = isForced;
        }


        #endregion


        #region Properties

        public string Name {get;}
        public string Value {get;}
        public string Type {get;}
        public bool IsForced {get;}
        #endregion
    }
}
