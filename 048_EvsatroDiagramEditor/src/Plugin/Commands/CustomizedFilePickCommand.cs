/*
 * Replaces the recent-project list command. It forwards list building to the original command,
 * opens the chosen project through that command, and then vets the project before the user keeps
 * it. Vetting closes the project and shows an error when BehavioralHooks rejects it, when the CPU
 * device does not fit the license, or when objects were imported under a license mode other than
 * Advanced or Professional. A project that passes is then closed, auto-saved, or has its undo
 * stack cleared, depending on the hook flags. The diagram editor is then opened if none is
 * current. The static RecentProjects flag is true only while ExecuteBatch runs.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Devices;
using Evsatro.Utilities;
using Key;
using SafetySupport;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{0816c8f1-9042-4ac2-8b96-3a15e31c17dc}")]
    public class CustomizedFilePickCommand : BaseOveriddenCommand, ICustomizedListCommand
    {
        #region Fields

        /// <summary>
        /// Static Guid of the original Re-Open Project command
        /// </summary>
        private static readonly Guid OriginalFileListCommandGuid = new Guid("{6CD635DE-B047-4402-8EF2-973AA9C415DF}");

        /// <summary>
        /// Track whenever the Recent Projects dialog is being opened. 
        /// </summary>
        private static bool _recentProjects = false;

        #endregion

        #region Public Properties

        /// <summary>
        /// This static field is used to track whenever the Open Project is from the Recent Projects (!not default Open!). 
        /// It can be used for application specific configuration.
        /// </summary>
        public static bool RecentProjects
        {
            get { return _recentProjects; }
            set { _recentProjects = value; }
        }

        public override Guid OriginalCommandGuid
        {
            get { return OriginalFileListCommandGuid; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// IListCommand2 is preferred so the context-menu flag reaches the original command; a
        /// plain IListCommand receives only the index.
        /// </summary>
        public string[] CreateBatchArguments(int index, bool invokedByContextMenu, IListCommand originalCommand)
        {
            IListCommand2 cmd = originalCommand as IListCommand2;
            if (cmd != null)
            {
                return cmd.CreateBatchArguments(index, invokedByContextMenu);
            }

            return originalCommand.CreateBatchArguments(index);
        }

        /// <summary>
        /// The original command's subcommands are passed through unchanged, so the list shows the
        /// same entries.
        /// </summary>
        public string[] GetSubcommands(IListCommand originalCommand)
        {
            return originalCommand.Subcommands;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // This is captured before the original command runs, and is used at the end to decide
            // whether code generation is needed.
            bool wasProjectOpen = SystemInstances.Engine.Projects.PrimaryProject != null;

            // The flag is set before the original command opens the project, so code reacting to
            // that open can tell it came from the recent list. The finally block clears it again
            // even when the load fails.
            _recentProjects = true;

            try
            {
                // Any current editor view is closed before the original command replaces the
                // project.
                if (CurrentEditor != null)
                {
                    SystemInstances.Engine.Frame.CloseView(CurrentEditor);
                }

                // The flag is cleared so that the checks below see only what was flagged while
                // this project loaded.
                CoDeSysDeviceHelper.IsInvalidProject = false;

                originalCommand.ExecuteBatch(arguments);

                IProject openedProject = SystemInstances.Engine.Projects.PrimaryProject;

                if (openedProject != null)
                /*Codesys already open project but we can close it*/
                {
                    /*Project file is invalid but codesys already open it, see behavioralhooks ValidateProject*/
                    if (!BehavioralHooks.IsValidProject(openedProject))
                    {
                        // The platform has already loaded the file, so a rejected project is
                        // closed. The throw then skips every later step and lands in the catch,
                        // which shows the message.
                        BehavioralHooks.ProjectClose();
                        throw new CancelException(Resources.Strings.BehavioralHooks_OperationCanceled);
                    }

                    IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(openedProject.Handle);
                    if (cpuDevice != null)
                    {
                        if (!CoDeSysDeviceHelper.IsDeviceCompatibleToLicense(cpuDevice))
                        {
                            // The license refusal applies only when loading has not already marked
                            // the project invalid. In that case the invalid-project branch further
                            // down closes the project instead.
                            if (!CoDeSysDeviceHelper.IsInvalidProject)
                            {
                                // Before closing, the active application is set to the application
                                // object found under the Nexto PLC root device. This happens only
                                // if both exist and the root has a non-empty object Guid.
                                IDeviceObject rootDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(openedProject.Handle);

                                if (rootDevice != null)
                                {
                                    Guid rootDeviceObjectGuid = rootDevice.MetaObject.ObjectGuid;

                                    if (rootDeviceObjectGuid != Guid.Empty)
                                    {
                                        IMetaObjectStub applicationObject = CoDeSysDeviceHelper.FindObjectInProject(openedProject.Handle, rootDeviceObjectGuid, typeof(_3S.ElreVia.ApplicationObject.IApplicationObject));

                                        if (applicationObject != null)
                                        {
                                            Guid applicationObjectGuid = applicationObject.ObjectGuid;

                                            openedProject.ActiveApplication = applicationObjectGuid;
                                        }
                                    }
                                }

                                // The license operation mode becomes the format argument of the
                                // error message.
                                string version = SoftwareInformation.Instance.License.ProductCode.OperationMode;
                                BehavioralHooks.ProjectClose();
                                throw new CancelException(Resources.Strings.CustomizedOpenProject_VersionLite, version);
                            }
                        }
                    }

                    IObjectsImportedManager objectsImportedManager = SafetySupport.Plugin.SystemInstances.ObjectsImported;

                    if (objectsImportedManager != null && objectsImportedManager.AreObjectsImported)
                    {
                        string currentVersion = SoftwareInformation.Instance.License.ProductCode.OperationMode;

                        // These comparisons are exact and case-sensitive, so a mode such as
                        // "advanced" counts as neither Advanced nor Professional.
                        bool isLicenseAdvanced = currentVersion.Equals("Advanced");
                        bool isLicenseProfessional = currentVersion.Equals("Professional");

                        if (!isLicenseAdvanced && !isLicenseProfessional)
                        {
                            BehavioralHooks.ProjectClose();
                            throw new CancelException(Resources.Strings.CustomizedOpenProject_VersionLite, currentVersion);
                        }
                    }

                    // Closing here does not throw. Execution therefore continues to the editor and
                    // code-generation steps below.
                    if (BehavioralHooks.CancelProjectLoad || CoDeSysDeviceHelper.IsInvalidProject)
                    {
                        BehavioralHooks.ProjectClose();
                    }
                    else if (BehavioralHooks.AutoSaveProjectOnLoad)
                    {
                        if (CoDeSysDeviceHelper.CanSaveProject)
                        {
                            if (openedProject != null)
                            {
                                openedProject.Save();
                            }
                        }
                    }
                    else
                    {
                        CustomizedNewCommand.ClearPrimaryProjectUndoStack();
                    }

                    // PrimaryProject is read again because the branch above may have closed the
                    // project.
                    if (CurrentEditor == null)
                    {
                        openedProject = SystemInstances.Engine.Projects.PrimaryProject;

                        if (openedProject != null)
                        {
                            CoDeSysDeviceHelper.OpenDiagramEditorIfNeeded(openedProject.Handle, openedProject.ActiveApplication);
                        }
                    }

                    /*Restore value, but in activateview need this value for generate code*/
                    CoDeSysDeviceHelper.IsUpdateDevice = false;

                    // Code generation is requested when no project was open before this call, or
                    // when the wrapper reports that the previous project was closed. The wrapper
                    // flag is then reset so the request fires once.
                    if (!wasProjectOpen || DiagramEditorWrapper.IsProjectClosed)
                    {
                        CoDeSysDeviceHelper.IsGenerateCode = true;
                        DiagramEditorWrapper.IsProjectClosed = false;
                    }
                }
            }
            catch (CancelException ex)
            {
                // A CancelException from any check ends the load with an error box instead of
                // propagating to the caller.
                VeltebexMessageBox.ShowError(ex.Message);
            }
            finally
            {
                _recentProjects = false;
            }
        }
        #endregion
    }
}
