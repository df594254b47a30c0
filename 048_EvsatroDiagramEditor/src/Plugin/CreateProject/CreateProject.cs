/*
 * Builds a new project either from six positional arguments plus a project JSON file (Run) or from
 * separate CPU, rack, profile and language strings (RunLegacy). Each input is checked in turn; any
 * failure shows an error and clears IsValidCreateProject, and only a still-valid instance runs
 * ProjectWizard, which calls GenerateWizardOptions to get its settings. In Run, the project JSON
 * holds paths to further JSON files for modules, networks, remotes, modules of remotes, GVLs and
 * POUs. Once the wizard returns a project, their contents are applied to it, and the raw JSON
 * texts kept in fields are handed back through GenerateReturnInformation. The constructor also
 * hooks compile events that suspend and resume modification prevention around each compile when
 * cluster redundancy is enabled.
 */
namespace Evsatro.DiagramEditor.Plugin.CreateProject
{
    using _3S.ElreVia;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.ImplementationObject;
    using CodeBase;
    using CodeBase.Customization;
    using IntegrationTools.ArchitexToMasterTool;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Evsatro.DiagramEditor.Plugin.Wizard;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Devices.Wizard;
    using Evsatro.Forms.BaseForms.Wizard;
    using Evsatro.Forms.Wizard;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    /// <summary>
    /// Class responsible for read jsons and apply to topology when the project is created.
    /// </summary>
    public class CreateProject : IDisposable
    {
        /// <summary>
        /// Device type and category numbers used for catalogue lookups: CpuType selects CPU
        /// descriptions in ValidateCPU and the redundancy filter, and a CPU in
        /// NetworkConfigurationCategory is treated as having no power supply.
        /// </summary>
        private const int PowerSupplyType = 40065;
        private const int CpuType = 4096;
        private const int NetworkConfigurationCategory = 48000;
        private const int ProfibusDpCategory = 43000;

        /// <summary>
        /// Replaced by the deserialized input file in Run; RunLegacy keeps this default instance,
        /// so its file paths and redundancy flags keep their default values there.
        /// </summary>
        private ProjectIntegration _projectInfo = new ProjectIntegration();
        /// <summary>
        /// Raw JSON texts stay empty when their file is missing and are later passed to
        /// GenerateReturnInformation, so they must be filled before that call.
        /// </summary>
        private string _jsonModules = string.Empty;
        private string _jsonRemotes = string.Empty;
        private string _jsonModulesOfRemotes = string.Empty;
        private string _jsonNets = string.Empty;
        private List<DeviceIntegration> _devicesIntegration = new List<DeviceIntegration>();
        private List<RemoteIntegration> _remotesIntegration = new List<RemoteIntegration>();
        private List<ModuleOfRemoteIntegration> _remoteModulesIntegration = new List<ModuleOfRemoteIntegration>();
        private List<GvlIntegration> _requiredGVLs = new List<GvlIntegration>();
        private List<PouIntegration> _requiredPOUs = new List<PouIntegration>();
        /// <summary>
        /// Modules placed in the rack by the wizard through options.NewModules; built by
        /// CreateWizardModulesList or CreateWizardModulesListLegacy.
        /// </summary>
        private List<WizardModule> _newModules = new List<WizardModule>();
        /// <summary>
        /// Language used for all POUs when ValidateLanguage finds no matching factory or is never
        /// reached; replaced by the matched factory's type id.
        /// </summary>
        private Guid _defaultLanguage = CodeBase.Guids.ObjectGuids.STImplementationObjectFactoryGuid;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateProject" /> class.
        /// </summary>
        public CreateProject()
        {
            // Starts true, and every validation step in this class only ever sets it to false, so
            // a single failure blocks the wizard.
            this.IsValidCreateProject = true;
            // These handlers run on every compile while this instance is alive, not only during
            // project creation.
            SystemInstances.LanguageModelMgr.BeforeCompile += this.OnBeforeCompile;
            SystemInstances.LanguageModelMgr.AfterCompile += this.OnAfterCompile;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [has power supply].
        /// </summary>
        /// <value><c>true</c> if [has power supply]; otherwise, <c>false</c>.</value>
        public bool HasPowerSupply { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid create project.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid create project; otherwise, <c>false</c>.
        /// </value>
        public bool IsValidCreateProject { get; set; }

        /// <summary>
        /// Gets or sets the profile.
        /// </summary>
        /// <value>The profile.</value>
        public string Profile { get; set; }

        /// <summary>
        /// Gets or sets the target.
        /// </summary>
        /// <value>The target.</value>
        public IDeviceIdentification Target { get; set; }

        /// <summary>
        /// Gets or sets the rack shape.
        /// </summary>
        /// <value>The rack shape.</value>
        public RackBase RackShape { get; set; }

        /// <summary>
        /// Runs this legacy instance.
        /// </summary>
        /// <param name="cpu">The CPU.</param>
        /// <param name="rack">The rack.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="language">The language.</param>
        public void RunLegacy(string cpu, string rack, string profile, string language)
        {
            // ValidateCPU also sets Target and HasPowerSupply, which CreateWizardModulesListLegacy
            // and GenerateWizardOptions read later. Validation continues after a failure so the
            // user sees one message per bad input.
            if (!this.ValidateCPU(cpu))
            {
                this.IsValidCreateProject = false;
                VeltebexMessageBox.ShowError(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.CreateProject_CpuIncompatible,
                        cpu,
                        MasterToolOEMCustomization.ProductName));
            }

            if (RackHelper.ValidateRack(rack))
            {
                RackShape = RackHelper.Rack(rack);
            }
            else
            {
                this.IsValidCreateProject = false;
                VeltebexMessageBox.ShowError(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CreateProject_RackIncompatible,
                        rack,
                        MasterToolOEMCustomization.ProductName));
            }

            if (ProjectScriptHelper.ValidateProfile(profile))
            {
                this.Profile = profile;
            }
            else
            {
                this.IsValidCreateProject = false;
                VeltebexMessageBox.ShowError(Strings.ProjectConstraintsVerifier_InvalidProjectProfile);
            }

            // A successful match also stores the factory's type id in _defaultLanguage for the
            // wizard options.
            if (!this.ValidateLanguage(language))
            {
                this.IsValidCreateProject = false;
                VeltebexMessageBox.ShowError(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.CreateProject_LanguageIncompatible,
                        language,
                        MasterToolOEMCustomization.ProductName));
            }

            if (this.IsValidCreateProject)
            {
                // GetTempFileName creates an empty temporary file and returns its path; only its
                // base name and folder are used, as the project name and location.
                string tempFile = Path.GetTempFileName();
                string projectName = Path.GetFileNameWithoutExtension(tempFile);
                string projectDirectory = Path.GetDirectoryName(tempFile);
                // Must run after ValidateCPU, because the module list depends on HasPowerSupply
                // and Target.
                this._newModules = this.CreateWizardModulesListLegacy();

                var wizard = new ProjectWizard();
                // The wizard calls GenerateWizardOptions as a callback; the returned project is
                // not used on this path.
                wizard.Execute(projectName, projectDirectory, this.GenerateWizardOptions);
            }
        }

        /// <summary>
        /// Runs the specified arguments.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        public void Run(string[] arguments)
        {
            // Expected order is rack, profile, language, project directory, project name and input
            // JSON file; any other count only shows the invalid-arguments error.
            if (arguments.Count() == 6)
            {
                var rackArg = arguments[0];
                var profileArg = arguments[1];
                var languageArg = arguments[2];
                var projectDirectory = arguments[3];
                var projectName = arguments[4];
                var inputFile = arguments[5];

                if (RackHelper.ValidateRack(rackArg))
                {
                    this.RackShape = RackHelper.Rack(rackArg);
                }
                else
                {
                    this.IsValidCreateProject = false;
                    VeltebexMessageBox.ShowError(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Strings.CreateProject_RackIncompatible,
                            rackArg,
                            MasterToolOEMCustomization.ProductName));
                }

                if (ProjectScriptHelper.ValidateProfile(profileArg))
                {
                    this.Profile = profileArg;
                }
                else
                {
                    this.IsValidCreateProject = false;
                    VeltebexMessageBox.ShowError(Strings.ProjectConstraintsVerifier_InvalidProjectProfile);
                }

                if (!this.ValidateLanguage(languageArg))
                {
                    this.IsValidCreateProject = false;
                    VeltebexMessageBox.ShowError(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Strings.CreateProject_LanguageIncompatible,
                            languageArg,
                            MasterToolOEMCustomization.ProductName));
                }

                // Read even when earlier checks failed, because CPU validation comes from the
                // modules JSON loaded by CreateWizardModulesList and can clear
                // IsValidCreateProject too.
                string readJsonFromFile = File.ReadAllText(inputFile);
                this._projectInfo = JsonConvert.DeserializeObject<ProjectIntegration>(readJsonFromFile);
                this._newModules = this.CreateWizardModulesList();

                if (this.IsValidCreateProject)
                {
                    var wizard = new ProjectWizard();
                    // Project is null when the wizard does not produce one, in which case none of
                    // the JSON data below is applied.
                    var project = wizard.Execute(projectName, projectDirectory, this.GenerateWizardOptions);

                    // Update project with informations generated by json
                    if (project != null)
                    {
                        // Order matters: SetNetworkConfiguration and CreateProfibusSlaves fill
                        // _jsonNets, _jsonRemotes and _jsonModulesOfRemotes, which
                        // GenerateReturnInformation reads, so it has to come last.
                        ProjectScriptHelper.SetProfibusRedundancy(project, this._devicesIntegration);
                        this.SetNetworkConfiguration(project);
                        this.CreateProfibusSlaves(project);
                        this.CreateGvlsAndPous(project);
                        ProjectScriptHelper.RunProfibusRedundancyRoutines(project);
                        this.GenerateReturnInformation(project);
                    }
                }
            }
            else
            {
                this.IsValidCreateProject = false;
                VeltebexMessageBox.ShowError(Strings.CreateProject_InvalidArguments);
            }
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:Dispose objects before losing scope",
            Justification = "Will Dispose in class WizardModule")]
        private static void IncludeModule(
            List<WizardModule> newModules,
            int type,
            IDeviceIdentification deviceId,
            int slot)
        {
            if (deviceId != null)
            {
                IDeviceDescription description =
                    CoDeSysDeviceHelper.GetNewestDeviceDescription(type, deviceId.Id);

                if (description != null)
                {
                    newModules.Add(new WizardModule(description, slot));
                }
            }
        }

        /// <summary>
        /// With a power supply, it goes in slot 0 and the CPU in slot 2; without one, the CPU goes
        /// in slot 0. The power supply id comes from the newest description linked to NX8000's
        /// identification id.
        /// </summary>
        private List<WizardModule> CreateWizardModulesListLegacy()
        {
            List<WizardModule> newModules = new List<WizardModule>();

            if (this.HasPowerSupply)
            {
                IncludeModule(
                    newModules,
                    PowerSupplyType,
                    CoDeSysDeviceHelper.GetNewestDeviceDescription(
                            PowerSupplyType,
                            NX8000.DeviceIdentificationId)
                        .DeviceIdentification,
                    0);

                IncludeModule(newModules, CpuType, this.Target, 2);
            }
            else
            {
                IncludeModule(newModules, CpuType, this.Target, 0);
            }

            return newModules;
        }

        /// <summary>
        /// Returns an empty list and leaves _devicesIntegration and _jsonModules unchanged when the
        /// modules file does not exist. Every JSON entry is added at its RackSlot with its Name as
        /// device name, whether or not its CPU check passed.
        /// </summary>
        private List<WizardModule> CreateWizardModulesList()
        {
            List<WizardModule> newModules = new List<WizardModule>();
            if (File.Exists(this._projectInfo.ModulesFilePath))
            {
                this._jsonModules = File.ReadAllText(this._projectInfo.ModulesFilePath);
                this._devicesIntegration = JsonConvert.DeserializeObject<List<DeviceIntegration>>(this._jsonModules);

                foreach (var module in this._devicesIntegration)
                {
                    // Only entries marked IsCPU are checked; because ValidateCPU overwrites Target
                    // and HasPowerSupply, with several CPU entries the last one checked decides
                    // them.
                    if (module.IsCPU && !this.ValidateCPU(module.Name))
                    {
                        this.IsValidCreateProject = false;
                        VeltebexMessageBox.ShowError(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Strings.CreateProject_CpuIncompatible,
                                module.Name,
                                MasterToolOEMCustomization.ProductName));
                    }

                    // The newest description for the entry's identification id is used, so an
                    // older version named in JSON is not kept.
                    WizardModule wizardModule = new WizardModule(
                        DeviceHelper.GetNewestDeviceDescription(module.DeviceIdentificationId),
                        module.RackSlot);
                    wizardModule.DeviceName = module.Name;
                    newModules.Add(wizardModule);
                }
            }

            return newModules;
        }

        /// <summary>
        /// Creates an instance of each registered implementation object factory and compares its
        /// Name with the argument using case-sensitive Equals; the first match stores its type id
        /// and ends the search. Factories that throw on creation are skipped. Null or empty input
        /// returns false and leaves _defaultLanguage unchanged.
        /// </summary>
        private bool ValidateLanguage(string language)
        {
            bool isValid = false;
            if (!string.IsNullOrEmpty(language))
            {
                foreach (Guid typeId in ComponentManager.Singleton.PlugInCache.GetTypesFast(
                             typeof(IImplementationObjectFactory).FullName,
                             null))
                {
                    try
                    {
                        IImplementationObjectFactory implementationObjectFactory =
                            ComponentManager.Singleton.CreateInstance<IImplementationObjectFactory>(typeId);
                        if (language.Equals(implementationObjectFactory.Name))
                        {
                            this._defaultLanguage = typeId;
                            isValid = true;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Returns true only when a device named exactly cpu with type CpuType exists; Target is
        /// set to its identification, or null when none matches. For null or empty input,
        /// HasPowerSupply becomes true and Target keeps its previous value.
        /// </summary>
        private bool ValidateCPU(string cpu)
        {
            bool result = false;
            this.HasPowerSupply = true;

            if (!string.IsNullOrEmpty(cpu))
            {
                IDeviceRepository repository = ComponentManager.Singleton.InstanceFactory
                    .TryGetSystemInstance<IDeviceRepository>();

                var devices = repository.GetAllDevices();

                // Example: if any device named cpu lists NetworkConfigurationCategory among its
                // categories, HasPowerSupply becomes false and the legacy list places the CPU
                // alone in slot 0.
                this.HasPowerSupply = !devices.Cast<IDeviceDescription>().Where(
                    dev => dev.DeviceInfo.Name.Equals(cpu) &&
                           dev.DeviceInfo.Categories.Contains(NetworkConfigurationCategory)).Any();

                this.Target = devices.Cast<IDeviceDescription>().Where(
                    dev => dev.DeviceInfo.Name.Equals(cpu) && dev.DeviceIdentification.Type.Equals(
                        CpuType)).FirstOrDefault()?.DeviceIdentification;

                result = this.Target != null;
            }

            return result;
        }

        [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Namespace containing create/open project wizard objects to avoid duplication of comments and icons")]
        private WizardOptions GenerateWizardOptions()
        {
            WizardControl wizardcontrol = new WizardControl();
            NewProjectControl pageNewProject = new NewProjectControl();
            RedundancyConfigurationControl pageRedundancyConfiguration = new RedundancyConfigurationControl();
            ProfileConfigurationControl pageProfileConfiguration = new ProfileConfigurationControl();
            CommonTaskProgramsControl pageCommonTaskPrograms = new CommonTaskProgramsControl();
            InterruptTaskProgramControl pageInterruptTaskProgram = new InterruptTaskProgramControl();
            FreeTaskProgramControl pageFreeTaskProgram = new FreeTaskProgramControl();
            IOConfigurationControl pageIOConfiguration = new IOConfigurationControl();

            // Keyed by each page's WizardPageId so the controller can find the page it needs.
            Dictionary<Guid, IWizardPage> wizardPages = new Dictionary<Guid, IWizardPage>
            {
                [NewProjectControl.WizardPageId] = pageNewProject,
                [RedundancyConfigurationControl.WizardPageId] = pageRedundancyConfiguration,
                [ProfileConfigurationControl.WizardPageId] = pageProfileConfiguration,
                [CommonTaskProgramsControl.WizardPageId] = pageCommonTaskPrograms,
                [InterruptTaskProgramControl.WizardPageId] = pageInterruptTaskProgram,
                [FreeTaskProgramControl.WizardPageId] = pageFreeTaskProgram,
                [IOConfigurationControl.WizardPageId] = pageIOConfiguration,
            };

            WizardOptions options = new WizardOptions();
            // Stored options are restored first so that the assignments below take precedence over
            // saved values.
            options = StorageHelper.RestoreWizardOptions(false);

            options.ProjectProfile = this.Profile;
            options.DefaultLanguageForAllPous = this._defaultLanguage;
            options.PlcIdentification = this.Target;
            // Always taken from the newest description linked to NX8000, whether or not
            // HasPowerSupply is true.
            options.PowerSupplyIdentification = CoDeSysDeviceHelper.GetNewestDeviceDescription(
                PowerSupplyType,
                NX8000.DeviceIdentificationId).DeviceIdentification;
            options.RackDeviceBase = this.RackShape;
            options.NewModules = this._newModules;
            // In RunLegacy these read the default ProjectIntegration values.
            options.IsClusterRedundancyEnable = this._projectInfo.IsHalfCluster;
            options.IsRedundancyHalfClusterWithoutPanel = !this._projectInfo.IsUsePanel;
            // CPU redundancy is always off here; only cluster redundancy can be switched on, from
            // the JSON.
            options.IsCpuRedundancyEnabled = false;

            var commonTaskList = Oem.GetCommonObjects(options.ProjectProfile);
            var interruptTaskList = Oem.GetInterruptObjects(options.ProjectProfile);
            var FreeTaskList = Oem.GetFreeObjects(options.ProjectProfile);

            // The redundancy combo lists CpuType devices, the remote combo lists
            // NetworkConfigurationCategory devices restricted to ProfibusDpCategory, and the rack
            // predicate keeps only RackBase shapes.
            IDeviceCatalogueFilter deviceCatalogueFilterRedundancy = new VeltebexDeviceFilter(CpuType);
            IDeviceCatalogueFilter deviceCatalogueFilterRemote =
                new VeltebexDeviceFilter(
                    NetworkConfigurationCategory,
                    new int[] { ProfibusDpCategory });
            Predicate<DeviceBase> filterRack = match => match is RackBase;

            var wizardController = new WizardController(wizardPages, wizardcontrol, Oem.Profiles.RedundantProfile);

            pageNewProject.IsHiddenPage = false;
            pageNewProject.FillDevicesComboBox(
                deviceCatalogueFilterRedundancy,
                deviceCatalogueFilterRemote,
                filterRack, true);
            // Assigned after the device combos are filled; the task pages below then load using
            // the same redundancy flags.
            wizardController.Options = options;

            pageCommonTaskPrograms.IsHiddenPage = false;
            pageCommonTaskPrograms.LoadObjects(
                commonTaskList,
                options.IsClusterRedundancyEnable,
                options.IsCpuRedundancyEnabled);
            pageCommonTaskPrograms.UpdateControlsState(options.ProjectProfile, options.IsClusterRedundancyEnable, options.IsCpuRedundancyEnabled);

            pageFreeTaskProgram.IsHiddenPage = false;
            pageFreeTaskProgram.LoadObjects(FreeTaskList, options.IsClusterRedundancyEnable, options.IsCpuRedundancyEnabled);

            pageInterruptTaskProgram.IsHiddenPage = false;
            pageInterruptTaskProgram.LoadObjects(interruptTaskList, options.IsClusterRedundancyEnable, options.IsCpuRedundancyEnabled);

            WizardOptions returnOptions = wizardController.Options;
            // Set on the returned options, after every other value, so the restored stored value
            // cannot override it.
            returnOptions.IsToCreateDirectory = false;
            return returnOptions;
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2202:Do not dispose objects multiple times",
            Justification = "IDeviceIdentification is not disposable.")]
        private void SetNetworkConfiguration(IProject project)
        {
            // Device lookup and connector list are reused while consecutive entries name the same
            // device, case-insensitively, and redone when the name changes. Example: entries for
            // A, A, B look A up once and B once, while A, B, A looks A up twice. The connector
            // list for a run comes from the first entry's ConnectorModuleType.
            if (File.Exists(this._projectInfo.NetsFilePath))
            {
                this._jsonNets = File.ReadAllText(this._projectInfo.NetsFilePath);
                var networkIntegrationList = JsonConvert.DeserializeObject<List<NetworkIntegration>>(this._jsonNets);

                IDeviceObject devObj = null;
                IEnumerable<IExplicitConnector> connectors = null;
                foreach (NetworkIntegration jsonNet in networkIntegrationList)
                {
                    bool newDevice = devObj is null || (!devObj.MetaObject.Name.Equals(jsonNet.DeviceName, StringComparison.OrdinalIgnoreCase));
                    devObj = newDevice ? CoDeSysDeviceHelper.GetDeviceByName(project.Handle, jsonNet.DeviceName) : devObj;
                    connectors = newDevice ? ParameterHelper.GetExplicitConnectors(devObj, jsonNet.ConnectorModuleType) : connectors;

                    foreach (IExplicitConnector interfaceRepository in connectors)
                    {
                        // Each connector whose name matches the entry's interface name, ignoring
                        // case, gets that entry's parameters saved.
                        if (jsonNet.InterfaceName.Equals(
                            interfaceRepository.MetaObject.Name,
                            StringComparison.OrdinalIgnoreCase))
                        {
                            ProjectScriptHelper.SaveNetParameters(
                                this._projectInfo,
                                jsonNet,
                                (IExplicitConnector)interfaceRepository);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remotes are created only when the remotes file exists; a missing modules-of-remotes file
        /// gives an empty module list rather than skipping the remotes.
        /// </summary>
        private void CreateProfibusSlaves(IProject project)
        {
            if (File.Exists(this._projectInfo.RemotesFilePath))
            {
                this._jsonRemotes = File.ReadAllText(this._projectInfo.RemotesFilePath);
                this._remotesIntegration = JsonConvert.DeserializeObject<List<RemoteIntegration>>(this._jsonRemotes);
                bool existSlaveModulesFile = File.Exists(this._projectInfo.ModulesOfRemotesFilePath);
                this._jsonModulesOfRemotes = existSlaveModulesFile ? File.ReadAllText(this._projectInfo.ModulesOfRemotesFilePath) : string.Empty;
                this._remoteModulesIntegration = existSlaveModulesFile ?
                    JsonConvert.DeserializeObject<List<ModuleOfRemoteIntegration>>(this._jsonModulesOfRemotes) :
                    new List<ModuleOfRemoteIntegration>();
                ProjectScriptHelper.CreateProfibusRemotes(project, this._remotesIntegration, this._remoteModulesIntegration);
            }

            // Necessary to create information in diagnostics
            GlobalDiagnosticsVariables.UpdateDiagnosticsGvl();
        }

        /// <summary>
        /// The library is added before any GVL or POU is created, even when neither file exists.
        /// </summary>
        private void CreateGvlsAndPous(IProject project)
        {
            // Add library used in all GVLs
            LibraryHelper.AddLibraryToProject(project.Handle, "ASX_Nexto", "Veltebex SA");

            if (File.Exists(this._projectInfo.GVLsFilePath))
            {
                string readJsonFromFile = File.ReadAllText(this._projectInfo.GVLsFilePath);
                this._requiredGVLs = JsonConvert.DeserializeObject<List<GvlIntegration>>(readJsonFromFile);
            }

            if (File.Exists(this._projectInfo.POUsFilePath))
            {
                string readJsonFromFile = File.ReadAllText(this._projectInfo.POUsFilePath);
                this._requiredPOUs = JsonConvert.DeserializeObject<List<PouIntegration>>(readJsonFromFile);
            }

            // Called even when both files are missing, with whatever lists the fields hold, which
            // start empty.
            ProjectScriptHelper.UpdateGvlsAndPous(project, this._requiredGVLs, this._requiredPOUs);
        }

        /// <summary>
        /// One dictionary is shared by all four calls, so node entries added by earlier calls are
        /// visible to later ones; order is modules, networks, remotes, then modules of remotes.
        /// </summary>
        private void GenerateReturnInformation(IProject project)
        {
            Dictionary<string, Guid> dicNodeGuid = new Dictionary<string, Guid>();
            ProjectScriptHelper.GenerateReturnDevices(project, this._projectInfo.ModulesFilePath, this._jsonModules, dicNodeGuid);
            ProjectScriptHelper.GenerateReturnNets(project, this._projectInfo, this._jsonNets, dicNodeGuid);
            ProjectScriptHelper.GenerateReturnDevices(project, this._projectInfo.RemotesFilePath, this._jsonRemotes, dicNodeGuid);
            ProjectScriptHelper.GenerateReturnDevices(project, this._projectInfo.ModulesOfRemotesFilePath, this._jsonModulesOfRemotes, dicNodeGuid);
        }

        /// <summary>
        /// Checks the primary project at compile time, so the suspend applies to whichever project
        /// is compiled, not only one made here; OnAfterCompile checks the same condition to resume.
        /// </summary>
        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null && RedundancyHelper.IsClusterRedundantEnabled(project.Handle))
            {
                ProjectScriptHelper.SuspendPreventModification();
            }
        }

        private void OnAfterCompile(object sender, CompileEventArgs e)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null && RedundancyHelper.IsClusterRedundantEnabled(project.Handle))
            {
                ProjectScriptHelper.ResumePreventModification();
            }
        }
    }
}
