/*
 * Loads variable values from an encrypted file beside the project into the logged-in application.
 * ExecuteBatch reads and decrypts the file and parses each value line into a watch carrying a
 * prepared value. It then writes or forces those watches in batches, releasing each batch after
 * sending it. The static wait-form and progress fields drive the progress bar during the loop, and
 * the static varsNotImport text collects rejected names so the details callback can show them once
 * the result message appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using _3S.ElreVia.Core.Commands;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using System.Windows.Forms;
using System.IO;
using Evsatro.Utilities;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.OnlineCommands;
using _3S.ElreVia.Core.Components;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using Evsatro.DiagramEditor.Plugin;
using Evsatro.Resources;
using Evsatro.Devices;
using _3S.ElreVia.Controls;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.Forms;
using Evsatro.Forms.ImportExportOnlineVariable;
using System.Security.Cryptography;

namespace Evsatro.DiagramEditor.Plugin.Commands.Create
{
    [TypeGuid("{1ad3f8ef-1b3a-49dd-8694-aeb23e5d8fd8}")]
    public class OnlineVariableImport : IStandardCommand
    {
        /// <summary>
        /// Null whenever no wait form is open, which lets OpenWaitForm and CloseWaitForm each act
        /// only once per run.
        /// </summary>
        private static Evsatro.Devices.ProjectUpdate.WaitForm _waitForm;
        /// <summary>
        /// Last progress percentage; it is kept between runs and applied again as soon as a new
        /// wait form opens.
        /// </summary>
        private static double _currentWaitFormProgress;

        private static readonly string exportFileName = "OnlineVarsRef";
        /// <summary>
        /// Forced watches are sent once this many have accumulated; written watches use a batch
        /// size of 200 instead.
        /// </summary>
        private static readonly int limitForcedVariablesImport = 128;

        public string[] BatchCommand
        {
            get { return null; }
        }

        public Guid Category
        {
            get { return Evsatro.Utilities.CodesysGuids.OnlineMenuCategory; }
        }

        public string Description
        {
            get { return Name; }
        }

        /// <summary>
        /// True when a primary project exists and either no active application is set or that
        /// application is logged in.
        /// </summary>
        public bool Enabled
        {
            get
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                if (project == null)
                    return false;

                if (project.ActiveApplication != Guid.Empty)
                {
                    IOnlineApplication application = SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication);
                    if (!application.IsLoggedIn)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public Icon LargeIcon
        {
            get { return null; }
        }

        public string Name
        {
            get { return Strings.OnlineVariableImport_CommandName; }
        }

        public Icon SmallIcon
        {
            get { return null; }
        }

        public string ToolTipText
        {
            get { return Name; }
        }

        public void AddedToUI()
        {

        }

        public void RemovedFromUI()
        {

        }
        public bool IsVisible(bool bContextMenu)
        {
            return !bContextMenu;
        }

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        /// <summary>
        /// Static so ShowImportDetails, invoked later from the message service, can read the names
        /// rejected by the most recent run.
        /// </summary>
        private static string varsNotImport;
        

        public void ExecuteBatch(string[] arguments)
        {
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            var application = SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication);
            String message = string.Empty;

            // The file is looked up in the project's folder under the project name without
            // extension, then '_', exportFileName and the service's Extension; a project
            // 'Plant.project' gives 'Plant_OnlineVarsRef' followed by that extension.
            string path = System.IO.Path.GetDirectoryName(SystemInstances.Engine.Projects.PrimaryProject.Path);
            string name = System.IO.Path.GetFileNameWithoutExtension(SystemInstances.Engine.Projects.PrimaryProject.Path);
            
            if (System.IO.File.Exists(System.IO.Path.Combine(path, name + "_" + exportFileName + Evsatro.DiagramEditor.ExportImportOnlineVariables.ExportImportOnlineVarsService.Extension)))
            {
                // Read errors from ReadAllBytes are not caught here; only the decryption step is
                // guarded.
                byte[] bytes = System.IO.File.ReadAllBytes(System.IO.Path.Combine(path, name + "_" + exportFileName + Evsatro.DiagramEditor.ExportImportOnlineVariables.ExportImportOnlineVarsService.Extension));
                try
                {
                    byte[] readedBytes = Evsatro.Devices.SdcConfiguration.DecryptAES(bytes);
                    message = Encoding.UTF8.GetString(readedBytes);
                }
                catch (CryptographicException)
                {
                    VeltebexMessageBox.ShowMessage(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.OnlineVariableImport_DescriptError, name + "_" + exportFileName));

                    return;
                }
            }
            else
            {
                // A missing file ends the command with a message and no writes.
                VeltebexMessageBox.ShowMessage(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.OnlineVariableImport_NoExistsImportVariables));
                return;
            }

            // Opened only after the file has been decrypted, so both early exits leave no form
            // behind.
            OpenWaitForm();
            // Pending watches waiting to be forced or written; each list is flushed whenever it
            // reaches its batch size and once more after the loop.
            List<IOnlineVarRef> Forced = new List<IOnlineVarRef>();
            List<IOnlineVarRef> NoForced = new List<IOnlineVarRef>();
            bool SaveForce = false;

            // Each line is either a section marker or "name := {... = TYPE}". Lines before
            // "#ForcedValues" are written, and every value line after it is forced.
            string[] values = message.Split('\n');

            // Reset so the details view reflects only this run.
            varsNotImport = string.Empty;

            // Counts the value lines handled, for the progress bar; lines rejected by the type
            // check skip the increment because of their continue.
            int count = 0;
            foreach (string valor in values)
            {
                if (valor.Equals("#WrittenValues"))
                {
                    continue;
                }
                else if(valor.Equals(Evsatro.DiagramEditor.ExportImportOnlineVariables.ExportImportOnlineVarsService.ForcedValuesHeader))
                {
                    SaveForce = true;
                    continue;
                }
                else if(valor.Contains(":="))
                {
                    
                    //name := {value}
                    int end = valor.IndexOf(":=", StringComparison.OrdinalIgnoreCase);
                    // Trace for 'a := 5 {t = INT}': end is 2, id is 'a ' with its trailing space,
                    // the brace part becomes '{t = INT  ' after the replacements, and
                    // Split('=')[1] trimmed gives 'INT'. These steps sit outside the try, so the
                    // line must contain '{' with an '=' after it.
                    string id = valor.Substring(0, end);
                    string value = valor.Substring(valor.IndexOf("{"));
                    value = value.Replace('\r', ' ');
                    value = value.Replace('}', ' ');
                    value = value.Split('=')[1].Trim();

                    try
                    {
                        // Names whose reference has no address, or for which no watch is created,
                        // are added to varsNotImport instead of being sent.
                        IVarRef varRef = SystemInstances.LanguageModelMgr.GetVarReference(application.ApplicationGuid, id);
                        if (varRef.AddressInfo != null)
                        {
                            IOnlineVarRef Onlinevar = SystemInstances.OnlineMgr.CreateWatch(varRef);
                            if (Onlinevar != null)
                            {
                                // When the line has no leading spaces, the text before '{' starts
                                // where the line does, so the end offset still points at ':='; for
                                // 'a := 5' the substring from end + 2 trims to '5'.
                                string valueString = valor.Remove(valor.IndexOf("{")).Trim();

                                TypeClass typeClass = Onlinevar.Expression.Type.Class;

                                // The type name from the file must equal the watch's TypeClass
                                // name, ignoring case; on a mismatch the name is listed and the
                                // loop moves to the next line without sending a value.
                                if(!typeClass.ToString().ToUpperInvariant().Equals(value.ToUpperInvariant()))
                                {
                                    varsNotImport += (id + Environment.NewLine);
                                    continue;
                                }

                                if (varRef.WatchExpression.Type.Class.Equals(TypeClass.Real) ||
                                    varRef.WatchExpression.Type.Class.Equals(TypeClass.LReal))
                                {
                                    double v = Convert.ToDouble(valueString.Substring(end + 2, valueString.Length - end - 2).Replace('\r', ' ').Trim());
                                    Onlinevar.PreparedValue = v;
                                }
                                else if(varRef.WatchExpression.Type.Class.Equals(TypeClass.Bool) ||
                                        varRef.WatchExpression.Type.Class.Equals(TypeClass.Bit))
                                {
                                    bool v;
                                    // The TryParse result is ignored, so any text other than true
                                    // or false (in any case) leaves v false, and false is written.
                                    Boolean.TryParse(valueString.Substring(end + 2, valueString.Length - end - 2).Replace('\r', ' ').Trim(), out v);
                                    Onlinevar.PreparedValue = v;
                                }
                                else
                                {
                                    // Every other type class is passed on as trimmed text.
                                    Onlinevar.PreparedValue = valueString.Substring(end + 2, valueString.Length - end - 2).Replace('\r', ' ').Trim();
                                }

                                if (SaveForce)
                                {
                                    Forced.Add(Onlinevar);
                                    // With the limit of 128, the 128th forced watch triggers one
                                    // ForceVariables call for the whole batch; the watches are
                                    // then released and the list emptied so they are not sent
                                    // twice.
                                    if (Forced.Count >= limitForcedVariablesImport)
                                    {
                                        application.ForceVariables(Forced.ToArray());
                                        foreach (var item in Forced)
                                        {
                                            item.Release();
                                        }
                                        Forced.Clear();
                                    }
                                }
                                else
                                {
                                    NoForced.Add(Onlinevar);
                                    // Written values are flushed the same way at 200 entries,
                                    // through WriteVariables.
                                    if(NoForced.Count >= 200)
                                    {
                                        application.WriteVariables(NoForced.ToArray());
                                        foreach (var item in NoForced)
                                        {
                                            item.Release();
                                        }
                                        NoForced.Clear();
                                    }
                                }

                            }
                            else
                                varsNotImport += (id + Environment.NewLine);

                        }
                        else
                            varsNotImport += (id + Environment.NewLine);

                    }
                    catch (FormatException)
                    {
                        varsNotImport += (id + Environment.NewLine);
                    }
                    catch (InvalidCastException)
                    {
                        varsNotImport += (id + Environment.NewLine);
                    }
                    catch (ArgumentException)
                    {
                        varsNotImport += (id + Environment.NewLine);
                    }

                    count++;
                    // Integer percentage over all split lines minus one, so headers and blank
                    // lines count in the total; with 5 lines and 2 value lines done it shows 100 *
                    // 2 / 4 = 50. Math.Max keeps the divisor at least 1.
                    SetProgress(100 * count / Math.Max(values.Length - 1, 1));
                }
            }

            // Sends whatever remains below each batch size; here written values go out before
            // forced ones.
            if (NoForced.Count > 0)
            {
                application.WriteVariables(NoForced.ToArray());

                foreach (var item in NoForced)
                {
                    item.Release();
                }
            }

            if (Forced.Count > 0)
            {
                application.ForceVariables(Forced.ToArray());

                foreach (var item in Forced)
                {
                    item.Release();
                }
            }
            NoForced.Clear();
            Forced.Clear();


            CloseWaitForm();

            // Any rejected name turns the result into an information message whose details link
            // calls ShowImportDetails.
            if(!string.IsNullOrEmpty(varsNotImport))
            {
                ((_3S.ElreVia.Core.IMessageService5)SystemInstances.Engine.MessageService).InformationWithDetails(Strings.OnlineVariableImport_ImportFail, ShowImportDetails, EventArgs.Empty);
            }
            else
            {
                VeltebexMessageBox.ShowMessage(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.OnlineVariableImport_ImportSuccess));
            }
        }

        private static void ShowImportDetails(object sender, EventArgs e)
        {
            // Lists the names collected by the last run, one per line.
            ListOfDetails loc = new ListOfDetails(Strings.OnlineVariableImport_HeaderImportFail, varsNotImport);
            loc.Show();
        }

        private static void OpenWaitForm()
        {
            // Only one wait form exists at a time; a second call while it is open does nothing.
            if (_waitForm == null)
            {
                _waitForm = new Evsatro.Devices.ProjectUpdate.WaitForm();
                // Owned by the main frame window; the progress stored from any earlier run is
                // applied right away.
                _waitForm.Show(SystemInstances.FrameForm.Handle, string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.OnlineVariableImport_WaitFormMessage , Evsatro.Utilities.ProductOEMCustomization.Name), Strings.ProjectUpdate_WaitTitle);
                SetWaitFormProgress();
            }

        }

        private static void CloseWaitForm()
        {
            if (_waitForm != null)
            {
                _waitForm.Close();
                _waitForm = null;
            }
        }

        private static void SetWaitFormProgress()
        {
            if (_waitForm != null)
            {
                // The cast drops the fractional part; with no open form the call does nothing.
                _waitForm.ProgressBar = (int)_currentWaitFormProgress;
            }
        }

        private static void SetProgress(double value)
        {
            _currentWaitFormProgress = value;
            SetWaitFormProgress();
        }
    }
}
