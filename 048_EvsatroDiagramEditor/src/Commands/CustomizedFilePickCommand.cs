/*
 * Wraps the overridden file-list command and adds validity and license checks around the project
 * it opens. ExecuteBatch closes the current editor and runs the original command. It closes the
 * resulting project with an error message if the project fails validation, its CPU is not covered
 * by the license, or it contains imported safety objects the license does not allow. Otherwise it
 * clears the undo stack and opens the diagram editor if needed. The RecentProjects flag is true
 * only while ExecuteBatch runs. List arguments and subcommands pass straight through to the
 * original command.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using CodeBase;
using SafetySupport;
using Evsatro.Devices;
using Evsatro.Resources;
using Evsatro.Utilities;
using Strings = Evsatro.Resources.Strings;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{0816c8f1-9042-4ac2-8b96-3a15e31c17dc}")]
    public class CustomizedFilePickCommand : BaseOveriddenCommand, ICustomizedListCommand
    {
        #region || METHODS / PROPERTIES ||

        /// <summary>
        /// This is set at the start of ExecuteBatch and reset in its finally block, so other code
        /// reading RecentProjects sees true only during an open started here.
        /// </summary>
        private static bool _recentProjects;

        public static bool RecentProjects
        {
            get { return _recentProjects; }
            set { _recentProjects = value; }
        }

        private static readonly Guid OriginalFileListCommandGuid = new Guid("{6CD635DE-B047-4402-8EF2-973AA9C415DF}");
        public override Guid OriginalCommandGuid
        {
            get { return OriginalFileListCommandGuid; }
        }

        public string[] CreateBatchArguments(int index, bool invokedByContextMenu, IListCommand originalCommand)
        {
            // The IListCommand2 overload is preferred because it also receives the context-menu
            // flag; older commands only get the index.
            if (originalCommand is IListCommand2 command)
                return command.CreateBatchArguments(index, invokedByContextMenu);

            return originalCommand.CreateBatchArguments(index);
        }

        public string[] GetSubcommands(IListCommand originalCommand)
        {
            return originalCommand.Subcommands;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            VersionCompatibilityManager.SetUpdateAllMode();
            // Records whether a project was already open before the original command ran; this is
            // used later to decide IsGenerateCode.
            bool primaryProjectOpened = AP.Deps.Engine.Projects.PrimaryProject != null;
            _recentProjects = true;
            try
            {
                if (CurrentEditor != null)
                    AP.Deps.Engine.Frame.CloseView(CurrentEditor);

                // Reset before loading so that only a failure reported during this load marks the
                // project invalid.
                CoDeSysDeviceHelper.IsInvalidProject = false;

                originalCommand.ExecuteBatch(arguments);

                var project = AP.Deps.Engine.Projects.PrimaryProject;

                // When no project was opened, the method returns; the finally block still clears
                // the flag.
                if (project == null)
                    return;

                if (!ProjectValidator.IsValidProject(project))
                {
                    BehavioralHooks.ProjectClose();
                    throw new CancelException(Strings.BehavioralHooks_OperationCanceled);
                }

                string versionLite = Key.SoftwareInformation.Instance.License.ProductCode.LicenseName;
                var finder = AP.Deps.FinderFactory.CreateFromActiveApplication();
                var device = AP.NextoSystem.GetTargetDeviceFrom(finder.ReferenceStub);
                string deviceID = AP.Deps.Devicer.GetDeviceIdentification(device)?.Id;

                // Blocks the open when the CPU is not license-compatible, unless the project is
                // already marked invalid or the device is on the unsupported list. Before closing,
                // the application under the target device is made active.
                if (!CoDeSysDeviceHelper.IsCpuCompatibleToLicense(project) && !CoDeSysDeviceHelper.IsInvalidProject && !LicensePermissions.IsDeviceUnsupported(deviceID))
                {
                    if (device != null)
                    {
                        var id = device.ObjectGuid;
                        if (id != Guid.Empty)
                        {
                            var application = CoDeSysDeviceHelper.FindObjectInProject(project.Handle, id, typeof(_3S.ElreVia.ApplicationObject.IApplicationObject));
                            if (application != null)
                            {
                                var applicationGuid = application.ObjectGuid;
                                project.ActiveApplication = applicationGuid;
                            }
                        }
                    }

                    BehavioralHooks.ProjectClose();
                    throw new CancelException(Strings.CustomizedOpenProject_VersionLite, versionLite);
                }

                IObjectsImportedManager importedObjectManager = SafetySupport.Plugin.AP.ObjectsImported;
                // The open is also rejected when safety objects were imported and the license does
                // not allow safety import.
                if (importedObjectManager != null && importedObjectManager.AreObjectsImported && !AP.Deps.LicenseFeatures.IsSafetyImportAllowed())
                {
                    BehavioralHooks.ProjectClose();
                    throw new CancelException(Strings.CustomizedOpenProject_VersionLite, versionLite);
                }

                if (BehavioralHooks.CancelProjectLoad || CoDeSysDeviceHelper.IsInvalidProject)
                {
                    BehavioralHooks.ProjectClose();
                }
                else
                {
                    // The undo stack is cleared only for a load that was kept, so the load itself
                    // cannot be undone.
                    CustomizedNewCommand.ClearPrimaryProjectUndoStack();
                }

                if (CurrentEditor == null)
                {
                    project = AP.Deps.Engine.Projects.PrimaryProject;
                    if (project != null)
                        AP.Deps.DiagramEditorService.OpenDiagramEditorIfNeeded(project.Handle);
                }

                // Code generation is requested when no project was open beforehand or when the
                // wrapper reports the primary project as closed.
                if (!primaryProjectOpened || DiagramEditorWrapper.IsPrimaryProjectClosed)
                    CoDeSysDeviceHelper.IsGenerateCode = true;
            }
            catch (CancelException ex)
            {
                // Only CancelException is caught and shown as an error; any other exception
                // propagates after the flag is reset.
                AP.Deps.Engine.MessageService.Error(ex.Message);
                return;
            }
            finally
            {
                _recentProjects = false;
            }
        }
        #endregion
    }
}
