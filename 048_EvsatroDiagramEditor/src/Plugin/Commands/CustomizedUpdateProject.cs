namespace Evsatro.DiagramEditor.Commands
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using CodeBase;
    using CodeBase.Guids;
    using CodeBase.Helper;

    using Key;

    using License;

    using Protocols.PreventModification;

    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.ProjectUpdate;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Resources;

    using _3S.ElreVia;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.VersionCompatibilityManager;

    using Strings = Evsatro.Resources.Strings;

    /// <summary>
    /// Project-menu command that moves the open project to another machine profile or PLC device,
    /// then rebuilds, saves, closes and reopens it. The dialog produces the arguments and
    /// ExecuteBatch applies them.
    /// </summary>
    [TypeGuid(CommandGuidText)]
    public class CustomizedUpdateProject : IStandardCommand
    {
        /// <summary>
        /// The command guid
        /// </summary>
        public static readonly Guid CommandGuid = new Guid(CommandGuidText);

        /// <summary>
        /// The command guid text.
        /// </summary>
        public const string CommandGuidText = "{5e1d613e-c3d9-4a45-8c42-6f534983d90b}";

        /// <summary>
        /// The is no ui updating.
        /// </summary>
        private static bool _isNoUIUpdating = false;

        /// <summary>
        /// The project created version
        /// </summary>
        private SoftwareVersion projectCreatedInVersion;

        /// <summary>
        /// The project version in CoDeSys.
        /// </summary>
        private Version projectVersion;

        /// <summary>
        /// Gets a value indicating whether or not to show no UI.
        /// </summary>
        public static bool IsNoUIUpdating
        {
            get
            {
                // Static so code outside this instance can check whether a device update is
                // running without UI. It is true only between the "noui" device branch and the end
                // of that branch.
                return _isNoUIUpdating;
            }

            private set
            {
                _isNoUIUpdating = value;
            }
        }

        /// <summary>
        /// Gets the batch command guid.
        /// </summary>
        /// <value>
        /// The batch command guid.
        /// </value>
        public string[] BatchCommand
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the command category guid.
        /// </summary>
        /// <value>
        /// The command category guid.
        /// </value>
        public Guid Category
        {
            get { return CommandCategoryGuids.ProjectMenuCategoryGuid; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get { return Strings.ProjectUpdate_Description; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return Strings.ProjectUpdate_Description; }
        }

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        /// <value>
        /// The tool tip text.
        /// </value>
        public string ToolTipText
        {
            get { return Strings.ProjectUpdate_ToolTip; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="CustomizedUpdateProject"/> is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled
        {
            get
            {
                IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;

                // Disabled when no project is open, when no application is active, or while that
                // application is logged in. The update rewrites the device tree, which must not
                // happen online.
                if (primaryProject == null || SystemInstances.Engine.Projects.PrimaryProject.ActiveApplication == Guid.Empty
                    || SystemInstances.OnlineMgr.GetApplication(primaryProject.ActiveApplication).IsLoggedIn)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the small icon.
        /// </summary>
        /// <value>
        /// The small icon.
        /// </value>
        public Icon SmallIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the large icon.
        /// </summary>
        /// <value>
        /// The large icon.
        /// </value>
        public Icon LargeIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is nexto project.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is nexto project; otherwise, <c>false</c>.
        /// </value>
        public bool IsNextoProject
        {
            get
            {
                // Reads the primary project without a null check, so only call this while a
                // project is open.
                return CoDeSysDeviceHelper.HasNextoPlcDevice(
                    SystemInstances.Engine.Projects.PrimaryProject.Handle);
            }
        }

        /// <summary>
        /// Called after the command has been added to the UI.
        /// </summary>
        public void AddedToUI()
        {
        }

        /// <summary>
        /// Called after the command has just been removed from the UI.
        /// </summary>
        public void RemovedFromUI()
        {
        }

        /// <summary>
        /// Determines whether the command needs to be visible depending on the caller is a context menu.
        /// </summary>
        /// <param name="bContextMenu">if set to <c>true</c> [b context menu].</param>
        /// <returns>
        /// <c>true</c> if visible; otherwise, <c>false</c>.
        /// </returns>
        public bool IsVisible(bool bContextMenu)
        {
            // Shown only in the main menu, never in context menus.
            return !bContextMenu;
        }

        /// <summary>
        /// Executes this command using the specified command-line arguments.
        /// </summary>
        /// <param name="arguments">The command-line arguments.</param>
        /// <exception cref="BatchTooFewArgumentsException"><para><paramref name="arguments" /> is a null reference or empty.</para></exception>
        /// <exception cref="BatchExecutionException"><para>The PLC device version was not found or the update type is not recognized.</para></exception>
        public void ExecuteBatch(string[] arguments)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            // Only the first argument is checked here. The "profile" branch also reads
            // arguments[1], and the "device" branch reads arguments[1] and arguments[2], so a
            // shorter array throws IndexOutOfRangeException.
            if (arguments == null || arguments.Length < 1)
            {
                throw new BatchTooFewArgumentsException(arguments, 0, 2);
            }

            // "noui" may appear at any position and in any case, for example { "device", "X",
            // "1.0", "NoUI" }.
            bool noui = arguments.Contains("noui", StringComparer.OrdinalIgnoreCase);

            IPreventObjectModification preventModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

            string updateType = arguments[0];
            if (updateType == "profile")
            {
                string profileName = arguments[1];
                // Object-modification guards are suspended before the project is edited. They are
                // resumed only at the end of the success path below.
                preventModification.SuspendAll();
                ProjectUpdate.UpdateProjectInfoObject(project.Handle, profileName);

                // The info object is written first, because the profile is read back from the
                // project next.
                ProjectUpdate.UpdateMachineProfile(project.Handle);
                ProjectUpdate.UpdateCpuForNewProfile(project.Handle, Evsatro.Devices.Profiles.ProjectProfileHelper.GetProfileName(project.Handle));
            }
            else if (updateType == "device")
            {
                if (noui)
                {
                    IsNoUIUpdating = true;
                }

                CommonCode.CloseAllViews();
                string updateDeviceName = arguments[1];
                string version = arguments[2];
                IDeviceDescription updateDeviceDesc;
                // A string array element is null only if the caller placed null there. In that
                // case the newest description for the name is used instead of a fixed version.
                if (version != null)
                {
                    updateDeviceDesc = CoDeSysDeviceHelper.GetPlcDeviceByVersion(updateDeviceName, version);
                    if (updateDeviceDesc == null)
                    {
                        throw new BatchExecutionException(arguments, "PLC device version not found.");
                    }
                }
                else
                {
                    updateDeviceDesc = DeviceHelper.GetNewestDeviceDescription(updateDeviceName, null);
                }

                preventModification.SuspendAll();
                IDeviceObject plcDeviceObject = DeviceHelper.GetPlcDevice(project.Handle, false);
                // The update targets the device found from the PLC object's guid, not the PLC
                // object itself.
                Guid objectGuid = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, plcDeviceObject.MetaObject.ObjectGuid).ObjectGuid;
                ProjectUpdate updater = new ProjectUpdate();
                if (IsNextoProject)
                {
                    updater.UpdateDeviceProject(
                        objectGuid,
                        updateDeviceDesc.DeviceIdentification.Type,
                        updateDeviceDesc.DeviceIdentification.Id,
                        updateDeviceDesc.DeviceIdentification.Version,
                        project,
                        false);
                }
                else
                {
                    updater.UpdateNonNextoDeviceProject(
                        SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, objectGuid),
                        updateDeviceDesc.DeviceIdentification);
                }


                IsNoUIUpdating = false;
                // Nexto projects get their CPU parameter pages refreshed in the UI. Opening the
                // editor and raising OnValueChanged lets the page push its values into the updated
                // device.
                if (!noui && IsNextoProject)
                {
                    SystemInstances.Engine.Frame.OpenEditorView(Evsatro.Utilities.ObjectMgrHelper.GetMetaObjectStub(plcDeviceObject.MetaObject), Guid.Empty, string.Empty);
                    foreach (IEditorView view in SystemInstances.Engine.Frame.GetEditorViews())
                    {
                        Evsatro.Forms.ModulePages.CPU.CpuParametersPageControl cpuParameters = ViewReflections.Util.FindControlByType(view.Control, nameof(Evsatro.Forms.ModulePages.CPU.CpuParametersPageControl)) as Evsatro.Forms.ModulePages.CPU.CpuParametersPageControl;
                        if (cpuParameters != null)
                        {
                            cpuParameters.OnValueChanged(view.Control, EventArgs.Empty);
                        }
                    }

                    IMetaObjectStub targetDeviceStub = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, plcDeviceObject.MetaObject.ObjectGuid);
                    SystemInstances.Engine.Frame.OpenEditorView(targetDeviceStub, ObjectGuids.DiagramEditorFactoryGuid, null);
                    ProjectUpdate.UpdateMachineProfile(project.Handle);
                }
            }
            else
            {
                throw new BatchExecutionException(arguments, "Project Update arguments not recognized.");
            }

            // IsUpdateDevice is the update-status service's: true while the project update runs. So
            // the rebuild, reopen and ResumeAll below run only in an update that was not cancelled.
            bool updateFinishedSuccessfully = CoDeSysDeviceHelper.IsUpdateDevice && !ProjectUpdate.CancelUpdate;
            IVersionCompatibilityManager4 vcm = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IVersionCompatibilityManager4>();
            if (updateFinishedSuccessfully)
            {
                if (!noui && this.IsNextoProject)
                {
                    IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
                    SystemInstances.Engine.Frame.OpenEditorView(Evsatro.Utilities.ObjectMgrHelper.GetMetaObjectStub(cpuDevice.MetaObject), Guid.Empty, string.Empty);
                    foreach (IEditorView view in SystemInstances.Engine.Frame.GetEditorViews())
                    {
                        Evsatro.Forms.ModulePages.CPU.CpuParametersPageControl cpuParameters = ViewReflections.Util.FindControlByType(view.Control, nameof(Evsatro.Forms.ModulePages.CPU.CpuParametersPageControl)) as Evsatro.Forms.ModulePages.CPU.CpuParametersPageControl;
                        if (cpuParameters != null)
                        {
                            cpuParameters.OnValueChanged(view.Control, EventArgs.Empty);
                        }
                    }

                    IMetaObjectStub targetDeviceStub = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, cpuDevice.MetaObject.ObjectGuid);
                    SystemInstances.Engine.Frame.OpenEditorView(targetDeviceStub, ObjectGuids.DiagramEditorFactoryGuid, null);
                }

                if (vcm != null)
                {
                    // OldestVersion is selected just for this versioning check. The mode is set
                    // back to ProjectVersion after the project is reopened.
                    vcm.SetVersionSelectionMode(VersionSelectionMode.OldestVersion);
                    vcm.CheckVersioning(SystemInstances.Engine.Projects.PrimaryProject.Handle);
                }

                if (this.IsNextoProject)
                {
                    Configuration configuration = Configuration.GetAvailableConfigurations(project.Handle).First();
                    configuration.SaveToStream(null);
                }

                CodesysHelper.UpdateCompiler(project);
                // Collecting before and after CloseAllViews lets finalizers of the closed editors
                // run before the GVL and IO-mapping updates.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                CommonCode.CloseAllViews();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GlobalDiagnosticsVariables.UpdateDiagnosticsGvl();
                ProfibusHelper.IsNeedRemapProfibusNetwork = true;

                // The cancel flag is cleared before the close and reopen, so that work does not
                // see an update still in progress.
                ProjectUpdate.CancelUpdate = false;

                // reinjeting build using command methode
                string productName = MasterToolOEMCustomization.ProductName;
                ICommandManager12 commandManager = SystemInstances.Engine.CommandManager as ICommandManager12;

                // This extra code generation is limited to one product name and to projects
                // created before version 1.7. For example, 1.6 runs it and 1.7 does not.
                if (projectVersion != null && productName.Equals("MasterTool Xtorm") && ProjectUpdate.ConditionGenerateInExport && projectVersion < Version.Parse("1.7"))
                {
                    commandManager.ExecuteCommand(CommandGuids.GenerateCodeCommandGuid);
                }

                Specials.IOsConnector.UpdateIoMappings.UpdateIntegratedIoGvl();
                Specials.ModbusTcpHeads.UpdateIoMappings.UpdateTcpHead();

                // automatic save after upgrade of plc logic
                if (project.Dirty && CoDeSysDeviceHelper.CanSaveProject)
                {
                    project.Save();
                }

                // The project is closed and reopened from its own path, so the editor loads the
                // updated device tree fresh.
                commandManager.ExecuteCommand(CommandGuids.CloseCommandGuid);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                commandManager.ExecuteCommand(CommandGuids.OpenCommandGuid, project.Path, Guid.Empty.ToString());

                if (vcm != null)
                {
                    vcm.SetVersionSelectionMode(VersionSelectionMode.ProjectVersion);
                }

                preventModification.ResumeAll();
            }
        }

        /// <summary>
        /// Creates the batch arguments.
        /// </summary>
        /// <returns>Returns the command line arguments for batch command.</returns>
        public string[] CreateBatchArguments()
        {
            // Project update is refused in simulation mode. A null return means the command does
            // not run.
            if (CoDeSysDeviceHelper.IsSimulationMode)
            {
                SystemInstances.MessageService.Error(Strings.CustomizedUpdateProject_NoSimulation, "CustomizedUpdateProject_NoSimulation", null);
                return null;
            }

            this.projectVersion = null;
            string productName = MasterToolOEMCustomization.ProductName;
            this.projectCreatedInVersion = null;
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            // The creation version is read from the occurrence registry: its first occurrence holds
            // the product version the project was created in.
            License.OccurrenceRegistry.IOccurrenceRegistry occRegistry = global::Evsatro.DiagramEditor.AP.Deps.OccurrenceRegistryService.LoadOrCreate(project.Handle);
            string productVersion = occRegistry.Occurrences.FirstOrDefault()?.SoftwareVersion;
            if (occRegistry != null)
            {
                if (productName.Equals("MasterTool Xtorm"))
                {
                    // Version.Parse throws ArgumentNullException when ProductVersion is null, and
                    // a format exception for text that is not a version.
                    this.projectVersion = Version.Parse(productVersion);
                }

                if ((productVersion != null) && (!string.IsNullOrEmpty(productVersion)))
                {
                    this.projectCreatedInVersion = new SoftwareVersion(Version.Parse(productVersion));
                }
            }

            IDeviceObject plcDevice;
            if (Devices.CoDeSysDeviceHelper.HasNextoPlcDevice(project.Handle))
            {
                plcDevice = Devices.CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            }
            else
            {
                plcDevice = CodeBase.DeviceHelper.GetPlcDevice(project.Handle, false);
            }

            DeviceBase plc = DeviceBuilder.FindDeviceById(plcDevice.DeviceIdentification.Id);
            // Either cast may yield null. The filter and the form then apply no device-specific
            // constraint.
            IProjectUpdateConstraints updateConstraints = plc as IProjectUpdateConstraints;
            IProfileConstraints profileConstraints = plc as IProfileConstraints;

            // The target dialog built is 049's, which filters the controllers and profiles itself.
            using (global::ProjectUpdate.ProjectUpdateForm projectUpdateForm = new global::ProjectUpdate.ProjectUpdateForm())
            {
                // Any result other than Yes cancels, and the command does not run.
                if (projectUpdateForm.ShowDialog(SystemInstances.FrameForm) != DialogResult.Yes)
                {
                    return null;
                }

                // Its arguments are id, version and profile; ExecuteBatch reads the update type first.
                return new[] { "device" }.Concat(projectUpdateForm.ProjectUpdateArguments).ToArray();
            }
        }

        #region nested classes

        /// <summary>
        /// Lists only devices that pass the default catalogue filter and, when constraints exist,
        /// CanUpdateToPlc.
        /// </summary>
        private class PlcCatalogueFilter : IDeviceCatalogueFilter
        {
            private readonly IDeviceCatalogueFilter _defaultDeviceFilter = new VeltebexDeviceFilter(4096);
            private readonly IProjectUpdateConstraints _projectUpdateConstraints;

            public PlcCatalogueFilter(IProjectUpdateConstraints projectUpdateConstraints) { _projectUpdateConstraints = projectUpdateConstraints; }

            public bool Match(IDeviceDescription device)
            {
                var defaultFilterMatched = _defaultDeviceFilter.Match(device);
                var updateConstrainsMatched = _projectUpdateConstraints?.CanUpdateToPlc(device.DeviceIdentification) ?? true;

                return defaultFilterMatched && updateConstrainsMatched;
            }
        }

        #endregion
    }
}
