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
    /// <summary>
    /// Menu command that reads the project's exported value file, decrypts it and writes or forces
    /// each listed variable on the logged-in application.
    /// </summary>
    [TypeGuid("{1ad3f8ef-1b3a-49dd-8694-aeb23e5d8fd8}")]
    public class OnlineVariableImport : IStandardCommand
    {
        private static Evsatro.Devices.ProjectUpdate.WaitForm _waitForm;
        private static double _currentWaitFormProgress;

        /// <summary>
        /// The file is looked up next to the project as "&lt;project name&gt;_OnlineVarsRef", with
        /// no extension.
        /// </summary>
        private static readonly string exportFileName = "OnlineVarsRef";
        /// <summary>
        /// Forced values are sent in batches of this size; written values use a separate batch size
        /// of 200.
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
        /// Disabled without a primary project, or when an active application exists but is not
        /// logged in. With no active application it stays enabled.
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
            // Shown only in menus, never in context menus.
            return !bContextMenu;
        }

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        /// <summary>
        /// Identifiers that could not be restored, one per line. It is static so the details
        /// callback can read it after the import has returned.
        /// </summary>
        private static string varsNotImport;
        

        public void ExecuteBatch(string[] arguments)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(SystemInstances.Engine.Projects.PrimaryProject.Path);

            // The import of the newer tree (ExportImportOnlineVariables.ImportOnlineVarsService) reads the file beside
            // the project under the name the project update gives the older file (with the export's extension), tells
            // a missing or undecryptable one, and writes and forces the values.
            var import = new Evsatro.DiagramEditor.ExportImportOnlineVariables.ImportOnlineVarsService(CodeObject.Finder.GetActiveApplication(), new Evsatro.Devices.ProjectUpdate.WaitForm());
            import.ImportVars(Evsatro.DiagramEditor.ExportImportOnlineVariables.ExportImportOnlineVarsService.GetFilePath(name + "_" + exportFileName + Evsatro.DiagramEditor.ExportImportOnlineVariables.ExportImportOnlineVarsService.Extension));
        }

        private static void ShowImportDetails(object sender, EventArgs e)
        {
            ListOfDetails loc = new ListOfDetails(Strings.OnlineVariableImport_HeaderImportFail, varsNotImport);
            loc.Show();
        }

        private static void OpenWaitForm()
        {
            // Only one wait form is open at a time, and reopening keeps the existing one.
            if (_waitForm == null)
            {
                _waitForm = new Evsatro.Devices.ProjectUpdate.WaitForm();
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
                // Progress is kept as a double but is truncated when shown.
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
