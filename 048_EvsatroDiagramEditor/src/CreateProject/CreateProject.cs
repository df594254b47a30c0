/*
 * Builds a controller project without user interaction, either from a CPU, rack, profile and
 * language (RunLegacy) or from a rack, profile, language, target folder, project name and an
 * integration JSON file (Run). Each entry point clears earlier errors, validates its inputs
 * through ValidateParameter and collects the modules to place on the rack into WizardModules.
 * While IsValidProject still holds, it then hands GenerateWizardOptions to ProjectWizard.Execute,
 * so the wizard gets options built from the state the validators left in Target, PowerSupply,
 * RequiresPowerSupply and LanguageFactoryId. Invalid input ends in FinalizeWithError instead. In
 * Run, a created project is then completed with network settings, Profibus remotes, GVLs and POUs
 * taken from the files the integration JSON names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using CodeBase;
using CodeBase.Customization;
using IntegrationTools.ArchitexToMasterTool;
using Key;
using Newtonsoft.Json;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.Wizard;
using Evsatro.DiagramEditor.Wizard;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Forms.Wizard;
using Evsatro.Resources;
using Evsatro.Utilities;
using Nexto = Evsatro.Devices.ShapeControllers.Modules.NX8000;
using Strings = Evsatro.Resources.Strings;
using DeviceHelper = CodeBase.DeviceHelper;

namespace Evsatro.DiagramEditor.CreateProject
{
    /// <summary>
    /// Create Controller Project.
    /// </summary>
    public class CreateProject : CommonProject
    {
        #region Constants

        /// <summary>
        /// The two device types are matched against DeviceIdentification.Type, through
        /// MatchDeviceType or GetNewestDeviceDescription. The two categories are matched against
        /// DeviceInfo.Categories through MatchDeviceCategory.
        /// </summary>
        private const int PowerSupplyDeviceType = 40065;

        private const int ControllerDeviceType = 4096;

        private const int CpuCategory = 43000;

        private const int PowerSupplyCategory = 48000;

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets a list that holds all the modules to be created.
        /// </summary>
        private List<WizardModule> WizardModules { get; set; } = new List<WizardModule>();

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateProject"/> class.
        /// </summary>
        public CreateProject()
        {
            // Starts true so that a run whose checks all pass goes on to create the project;
            // RunLegacy and Run read it only after their validations.
            IsValidProject = true;
            // Both handlers act only when the primary project has cluster redundancy, so that each
            // such compile is bracketed by a suspend and a resume of modification prevention.
            AP.Deps.EventMgr.BeforeCompile += OnBeforeCompile;
            AP.Deps.EventMgr.AfterCompile += OnAfterCompile;
        }

        #endregion

        #region Private Properties
        /// <summary>
        /// Read by CreateWizardModulesListLegacy to choose the slot layout, and by
        /// GenerateWizardOptions to decide whether the wizard gets a power supply.
        /// </summary>
        private bool RequiresPowerSupply { get; set; }

        /// <summary>
        /// Id of the implementation object factory whose name matched the language argument; it
        /// becomes the default language for all POUs in the wizard options.
        /// </summary>
        private Guid LanguageFactoryId { get; set; }

        /// <summary>
        /// In legacy mode, the newest description of the power supply type under the NX8000 id; in
        /// Run, the power supply found by ValidatePowerSupply among the local devices.
        /// </summary>
        private IDeviceIdentification PowerSupply { get; set; }

        /// <summary>
        /// The controller-type description chosen by ValidateCPU; IncludeModule skips it when null,
        /// and the wizard uses it as the PLC identification.
        /// </summary>
        private IDeviceIdentification Target { get; set; }

        #endregion
        /// <summary>
        /// Runs the specified options (legacy mode).
        /// </summary>
        /// <param name="cpu">The cpu.</param>
        /// <param name="rack">The rack.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="language">The language.</param>
        public void RunLegacy(string cpu, string rack, string profile, string language)
        {
            // select one of many options with the generic project
            ResultErrorCodes.Clear();
            ResultErrorMessages.Clear();
            // ValidateCPU must run before the module list is built, because it sets Target and
            // RequiresPowerSupply. The trailing arrays fill the message placeholders with the
            // rejected value and the product name.
            ValidateParameter(ValidateCPU, cpu, 10260005, Strings.CreateProject_CpuIncompatible, new[] { cpu, MasterToolOEMCustomization.ProductName });
            ValidateParameter(ValidateRack, rack, 10260002, Strings.CreateProject_RackIncompatible, new[] { rack, MasterToolOEMCustomization.ProductName });
            ValidateParameter(ValidateProfile, profile, 10260003, Strings.ProjectConstraintsVerifier_InvalidProjectProfile);
            ValidateParameter(ValidateLanguage, language, 10260004, Strings.CreateProject_LanguageIncompatible, new[] { language, MasterToolOEMCustomization.ProductName });

            // The flag is tested once, only after all four checks have been called.
            if (IsValidProject)
            {
                // Replaces any earlier value with the newest description of the power supply type
                // under the NX8000 identification id; GenerateWizardOptions drops it again when
                // RequiresPowerSupply is false.
                PowerSupply = CoDeSysDeviceHelper.GetNewestDeviceDescription(PowerSupplyDeviceType, Nexto.DeviceIdentificationId).DeviceIdentification;

                // Path.GetTempFileName creates an empty, uniquely named file in the temp folder.
                // Only its name without extension and its folder are used, as project name and
                // location, so each legacy run gets a distinct project name.
                string path = Path.GetTempFileName();
                string fileName = Path.GetFileNameWithoutExtension(path);
                string filePath = Path.GetDirectoryName(path);

                // Must follow the validations and the PowerSupply assignment, since the list is
                // built from Target, PowerSupply and RequiresPowerSupply as they stand at this
                // point.
                WizardModules = CreateWizardModulesListLegacy();
                ProjectWizard createProjectWizard = new ProjectWizard();
                // The wizard receives GenerateWizardOptions as a method to call, not ready-made
                // options; the legacy path does not use the project it returns.
                createProjectWizard.Execute(fileName, filePath, GenerateWizardOptions);
            }
            else
            {
                FinalizeWithError();
            }
        }
        /// <summary>
        /// Run Create project.
        /// </summary>
        /// <param name="arguments">Command line arguments, Rack, Profile and Language.</param>
        public void Run(string[] arguments)
        {
            // Cleared so that only the failures of this run are reported.
            ResultErrorCodes.Clear();
            ResultErrorMessages.Clear();
            // A wrong argument count is reported, and FinalizeWithError ends the process here.
            if (arguments.Length != 6)
            {
                RegisterExecutionError(10260001, Strings.CreateProject_InvalidArguments);
                FinalizeWithError();
            }

            // Arguments are positional: rack, profile, language, the folder for the project, the
            // project name, and then the path of the integration JSON file.
            string rack = arguments[0];
            string profile = arguments[1];
            string language = arguments[2];
            string filePath = arguments[3];
            string fileName = arguments[4];
            string integrationFilePath = arguments[5];

            ValidateParameter(ValidateRack, rack, 10260002, Strings.CreateProject_RackIncompatible, new[] { rack, MasterToolOEMCustomization.ProductName });
            ValidateParameter(ValidateProfile, profile, 10260003, Strings.ProjectConstraintsVerifier_InvalidProjectProfile);
            ValidateParameter(ValidateLanguage, language, 10260004, Strings.CreateProject_LanguageIncompatible, new[] { language, MasterToolOEMCustomization.ProductName });
            // The return value of ValidateParameter gates the read, so the JSON is deserialized
            // only when File.Exists reports the path as present.
            if (ValidateParameter(System.IO.File.Exists, integrationFilePath, 10260009, Strings.CreateProject_InvalidIntegrationFile))
            {
                string jsonProjectInfo = File.ReadAllText(integrationFilePath);
                // ProjectInfo supplies the module, remote and remote-module file paths, plus the
                // half cluster and panel flags that later steps use.
                ProjectInfo = JsonConvert.DeserializeObject<ProjectIntegration>(jsonProjectInfo);
                // A half cluster project adds a license check: the bound OperationMode.Equals is
                // called with the literal, so it passes only when the license operation mode
                // equals that string.
                if (ProjectInfo.IsHalfCluster)
                    ValidateParameter(Key.SoftwareInformation.Instance.License.ProductCode.OperationMode.Equals, "Advanced", 10260008, Strings.ProjectConstraintsVerifier_HalfClusterNotAllowedInBasicLicense);
            }
            ClearIntegrationLists();

            // Runs before IsValidProject is tested, because it performs the CPU and power supply
            // checks for the local devices. It also fills LocalDevices, which the follow-up steps
            // reuse.
            WizardModules = CreateWizardModulesList();
            if (IsValidProject)
            {
                ProjectWizard createProjectWizard = new ProjectWizard();
                // Execute returns the created project or null; on null, every follow-up step below
                // is skipped.
                IProject path = createProjectWizard.Execute(fileName, filePath, GenerateWizardOptions);
                if (path != null)
                {
                    // LocalDevices here is the list that CreateWizardModulesList deserialized from
                    // the modules file.
                    IntegrationOperations.SetProfibusRedundancy(path, LocalDevices);
                    SetNetworkConfiguration(path);
                    // Reads the remote and remote-module JSON files named in ProjectInfo.
                    CreateProfibusSlaves(path);
                    ProcessGvlsAndPous(path);
                    IntegrationOperations.RunProfibusRedundancyRoutines(path);
                    GenerateReturnInformation(path);
                }
            }
            else
            {
                FinalizeWithError();
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="cleanAllResources">cleanAllResources.</param>
        protected override void Dispose(bool cleanAllResources)
        {
            // The base class cleans up first; only a full cleanup also drops the module list.
            base.Dispose(cleanAllResources);
            if (cleanAllResources)
                WizardModules = null;
        }

        /// <summary>
        /// Match device by name.
        /// </summary>
        /// <param name="nameToMatch"> Name to match.</param>
        /// <param name="deviceDescription"> Device description.</param>
        /// <returns>True if matches.</returns>
        private static bool MatchDeviceName(string nameToMatch, IDeviceDescription deviceDescription)
            => deviceDescription.DeviceInfo.Name.Equals(nameToMatch, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Match device by category.
        /// </summary>
        /// <param name="categoryToMatch">Category description.</param>
        /// <param name="deviceDescription">Device description.</param>
        /// <returns>True if matches.</returns>
        private static bool MatchDeviceCategory(int categoryToMatch, IDeviceDescription deviceDescription)
            => deviceDescription.DeviceInfo.Categories.Contains(categoryToMatch);

        /// <summary>
        /// Match device by type.
        /// </summary>
        /// <param name="typeToMatch"> type to match.</param>
        /// <param name="deviceDescription"> Device description.</param>
        /// <returns>True if matches.</returns>
        private static bool MatchDeviceType(int typeToMatch, IDeviceDescription deviceDescription)
            => deviceDescription.DeviceIdentification.Type.Equals(typeToMatch);

        /// <summary>
        /// includes a module in the modules list.
        /// </summary>
        /// <param name="newModules">The modules to be created.</param>
        /// <param name="type">The device type.</param>
        /// <param name="deviceId">The device identification.</param>
        /// <param name="slot">The device slot.</param>
        private static void IncludeModule(List<WizardModule> newModules, int type, IDeviceIdentification deviceId, int slot)
        {
            // A null identification, or a type and id pair with no device description, adds
            // nothing and reports nothing. For example, a null PowerSupply yields a list holding
            // only the CPU.
            if (deviceId != null)
            {
                // The description is looked up again by the given type and the identification's
                // id, taking the newest one, rather than reusing the identification as it is.
                IDeviceDescription deviceDescription = CoDeSysDeviceHelper
                  .GetNewestDeviceDescription(
                    type,
                    deviceId.Id);
                if (deviceDescription != null)
                {
                    newModules.Add(new WizardModule(deviceDescription, slot));
                }
            }
        }

        /// <summary>
        /// Identifies all the modules and also its slot numbers and adds these modules to a list of modules. (Legacy mode)
        /// </summary>
        /// <returns>A list of all the modules to be created.</returns>
        private List<WizardModule> CreateWizardModulesListLegacy()
        {
            var newModules = new List<WizardModule>();

            // With a power supply, the supply takes slot 0 and the CPU slot 2; without one, the
            // CPU takes slot 0. Nothing is placed in slot 1 here.
            if (RequiresPowerSupply)
            {
                int rackSlot = 0;
                IncludeModule(newModules, PowerSupplyDeviceType, PowerSupply, rackSlot);
                int cpuSlot = 2;
                IncludeModule(newModules, ControllerDeviceType, Target, cpuSlot);
            }
            else
            {
                int cpuSlot = 0;
                IncludeModule(newModules, ControllerDeviceType, Target, cpuSlot);
            }

            return newModules;
        }

        /// <summary>
        /// Identifies all the modules in the local devices list and also its slot numbers and adds these modules to a list of modules.
        /// </summary>
        /// <returns>A list of all the modules to be created.</returns>
        private List<WizardModule> CreateWizardModulesList()
        {
            var newModules = new List<WizardModule>();

            // Without the modules file, the list stays empty and no CPU or power supply check runs
            // for the local devices.
            if (File.Exists(ProjectInfo.ModulesFilePath))
            {
                bool powerSupplyOk = false;
                // The raw JSON is kept in LocalDevicesJson besides the parsed list, and the parsed
                // devices are appended to LocalDevices rather than replacing its contents.
                LocalDevicesJson = File.ReadAllText(ProjectInfo.ModulesFilePath);
                LocalDevices.AddRange(JsonConvert.DeserializeObject<List<DeviceIntegration>>(LocalDevicesJson));

                foreach (var localDevice in LocalDevices)
                {
                    // Each device name is tried as a power supply until one succeeds, and later
                    // devices are not tried. For example, with devices [CPU A, PS B, PS C], A
                    // fails, B succeeds and C is never checked, so PowerSupply holds B.
                    if (!powerSupplyOk)
                        powerSupplyOk = ValidatePowerSupply(localDevice.Name);

                    // Each CPU entry resets RequiresPowerSupply, and each one that is found
                    // overwrites Target, so with several CPU entries the last one decides.
                    if (localDevice.IsCPU)
                    {
                        ValidateParameter(ValidateCPU, localDevice.Name, 10260005, Strings.CreateProject_CpuIncompatible, new[] { localDevice.Name, MasterToolOEMCustomization.ProductName });
                    }

                    // Every local device becomes a module at the rack slot given in the JSON, and
                    // its JSON name is kept as the device name.
                    var wm = new WizardModule(
                        DeviceHelper.GetNewestDeviceDescription(localDevice.DeviceIdentificationId, null),
                        localDevice.RackSlot);

                    wm.DeviceName = localDevice.Name;
                    newModules.Add(wm);
                }
                // Reported with the first local device's name when no device passed as a power
                // supply.
                if (!powerSupplyOk)
                    RegisterExecutionError(10260006, Strings.CreateProject_PowerSupplyIncompatible, new[] { LocalDevices.First().Name, MasterToolOEMCustomization.ProductName });
            }
            return newModules;
        }

        /// <summary>
        /// Validates language.
        /// </summary>
        /// <param name="language">Language.</param>
        /// <returns>True if valid.</returns>
        private bool ValidateLanguage(string language)
        {
            bool isLanguageFilled = false;

            // A null or empty language fails without any factory being examined.
            if (!string.IsNullOrEmpty(language))
            {
                // Every registered implementation object factory is created in turn and its Name
                // compared, ignoring case; the first match wins and stores its id.
                foreach (Guid factoryId in ComponentManager.Singleton.PlugInCache.GetTypesFast(
                      typeof(_3S.ElreVia.ImplementationObject.IImplementationObjectFactory).FullName))
                {
                    try
                    {
                        var factory = ComponentManager.Singleton.CreateInstance<_3S.ElreVia.ImplementationObject.IImplementationObjectFactory>(factoryId);

                        if (language.Equals(factory.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            isLanguageFilled = true;
                            LanguageFactoryId = factoryId;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        // A factory that cannot be created is skipped, and the search goes on with
                        // the next one.
                        isLanguageFilled = false;
                    }
                }
            }

            return isLanguageFilled;
        }

        /// <summary>
        /// Validates power supply.
        /// </summary>
        /// <param name="powerSupplyModel">Name of the power supply.</param>
        /// <returns>True if valid.</returns>
        private bool ValidatePowerSupply(string powerSupplyModel)
        {
            bool isPowerSupplyFilled = false;

            if (!string.IsNullOrEmpty(powerSupplyModel))
            {
                // Candidates are all repository devices whose name equals the model, ignoring
                // case; the newest of them is taken.
                IEnumerable<IDeviceDescription> powerDevices = from devDesc in AP.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>()
                                                               where MatchDeviceName(powerSupplyModel, devDesc)
                                                               select devDesc;
                IDeviceDescription powerDevice = powerDevices.Any() ? DeviceHelper.GetNewestDeviceDescription(powerDevices) : default;
                if (powerDevice != null)
                {
                    // A device found by name but outside the power supply category sets
                    // PowerSupply to null and returns false, so a failed check also clears an
                    // earlier power supply.
                    bool isPowerSupplyCategory = MatchDeviceCategory(PowerSupplyCategory, powerDevice);

                    PowerSupply = isPowerSupplyCategory ? powerDevice.DeviceIdentification : null;
                    isPowerSupplyFilled = isPowerSupplyCategory && PowerSupply != null;
                }
            }

            return isPowerSupplyFilled;
        }

        /// <summary>
        /// Validates CPU.
        /// </summary>
        /// <param name="cpuModel">Name of CPU.</param>
        /// <returns>True if valid.</returns>
        private bool ValidateCPU(string cpuModel)
        {
            bool isCpuFilled = false;
            // Set before any lookup, so an empty or unknown CPU name leaves the project expecting
            // a power supply.
            RequiresPowerSupply = true;

            if (!string.IsNullOrEmpty(cpuModel))
            {
                IEnumerable<IDeviceDescription> cpuDevices = from devDesc in AP.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>()
                                                             where MatchDeviceName(cpuModel, devDesc)
                                                             select devDesc;

                // The CPU is the newest name match that lists the CPU category.
                IDeviceDescription cpuDevice = cpuDevices.Any() ? DeviceHelper.GetNewestDeviceDescription(cpuDevices.Where(devDesc => MatchDeviceCategory(CpuCategory, devDesc))) : default;
                if (cpuDevice != null)
                {
                    // A CPU whose description also lists the power supply category needs no
                    // separate supply, so in legacy mode it goes to slot 0.
                    RequiresPowerSupply = !MatchDeviceCategory(PowerSupplyCategory, cpuDevice);

                    //get the module with deviceType = CONTROLLER, in the case of 1508LC, there will be two devices based on the selected CPU name, one with controller deviceType and the other with ADAPTER deviceType
                    Target = DeviceHelper.GetNewestDeviceDescription(cpuDevices.Where(devDesc => MatchDeviceType(ControllerDeviceType, devDesc)))?.DeviceIdentification;
                    // Target is taken from all name matches of controller type, not only those in
                    // the CPU category, so it can be a different description from cpuDevice.
                    isCpuFilled = Target != null;

                    if (isCpuFilled)
                    {
                        // The license check runs only once a target is found; it gets the target
                        // id and the license name for its message.
                        ValidateParameter(LicensePermissions.IsDeviceCompatibleToLicense, Target.Id, 10260007, Strings.ProjectConstraintsVerifier_IncompatibleModuleForLincese, new[] { Target.Id, SoftwareInformation.Instance.License.ProductCode.LicenseName });
                    }
                }
            }

            return isCpuFilled;
        }

        /// <summary>
        /// Generates the options.
        /// </summary>
        /// <returns>The wizard options.</returns>
        private WizardOptions GenerateWizardOptions()
        {
            // ProjectWizard.Execute calls this to obtain options. Page controls are built and
            // registered with a WizardController, and the method returns the options the
            // controller holds after the pages are loaded, not the local object directly.
            var wizardControl = new WizardControl();

            // Create the controllers of all the pages on the wizard
            var newProjectControl = new NewProjectControl();
            var cpuConfigControl = new CpuNetsConfigurationControl();
            var networkExpansion = new NetworkExpansionConfigurationControl();
            var nonNextoTaskProgramsControl = new NonNextoTaskProgramsControl();
            var profileConfigurationControl = new ProfileConfigurationControl();
            var commonTaskProgramsControl = new CommonTaskProgramsControl();
            var interruptTaskProgramControl = new InterruptTaskProgramControl();
            var freeTaskProgramControl = new FreeTaskProgramControl();
            var fieldbusControl = new FieldbusConfigurationControl();
            var COM2Control = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.COM2Guid);
            var COM3Control = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.COM3Guid);
            var LANAControl = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.LANAGuid);
            var LANBControl = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.LANBGuid);
            var canbusControl = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.CANBusGuid);
            var ioConfigControl = new IOConfigurationControl();

            var pages = new Dictionary<Guid, IWizardPage>();

            var wizardOptions = new WizardOptions();

            // Generate the default wizard and restore the stored ones if available
            wizardOptions = StorageHelper.RestoreWizardOptions(false);
            wizardOptions.ProjectProfile = Profile;
            wizardOptions.DefaultLanguageForAllPous = LanguageFactoryId;
            wizardOptions.PlcIdentification = Target;
            // If the model choosen needs a power supply then select one of NX8000. If not, then the power supply should be set as null.
            wizardOptions.PowerSupplyIdentification = RequiresPowerSupply ? PowerSupply : null;
            wizardOptions.RackDeviceBase = RackShape;
            wizardOptions.NewModules = WizardModules;
            // Both redundancy flags come from the integration info, while CPU redundancy is always
            // off here; the task program pages below are loaded with these flags.
            wizardOptions.IsClusterRedundancyEnable = ProjectInfo.IsHalfCluster;
            wizardOptions.IsRedundancyHalfClusterWithoutPanel = !ProjectInfo.IsUsePanel;
            wizardOptions.IsCpuRedundancyEnabled = false;

            var commonObjects = Oem.GetCommonObjects(wizardOptions.ProjectProfile);
            var interruptObjects = Oem.GetInterruptObjects(wizardOptions.ProjectProfile);
            var freeObjects = Oem.GetFreeObjects(wizardOptions.ProjectProfile);

            // Devices, Device Parameters, Lenguage and selected options.
            var deviceFilter = new VeltebexDeviceFilter(new[] { ControllerDeviceType, 4102 });

            // Dictionary.Add throws on a repeated key, so every page id and fieldbus slave guid
            // must be distinct; each slave page is keyed by the guid it was constructed with.
            pages.Add(NewProjectControl.WizardPageId, newProjectControl);
            pages.Add(CpuNetsConfigurationControl.WizardPageId, cpuConfigControl);
            pages.Add(NetworkExpansionConfigurationControl.WizardPageId, networkExpansion);
            pages.Add(NonNextoTaskProgramsControl.WizardPageId, nonNextoTaskProgramsControl);
            pages.Add(ProfileConfigurationControl.WizardPageId, profileConfigurationControl);
            pages.Add(CommonTaskProgramsControl.WizardPageId, commonTaskProgramsControl);
            pages.Add(InterruptTaskProgramControl.WizardPageId, interruptTaskProgramControl);
            pages.Add(FreeTaskProgramControl.WizardPageId, freeTaskProgramControl);
            pages.Add(FieldbusConfigurationControl.WizardPageId, fieldbusControl);
            pages.Add(FieldbusSlavesGuids.COM2Guid, COM2Control);
            pages.Add(FieldbusSlavesGuids.COM3Guid, COM3Control);
            pages.Add(FieldbusSlavesGuids.LANAGuid, LANAControl);
            pages.Add(FieldbusSlavesGuids.LANBGuid, LANBControl);
            pages.Add(FieldbusSlavesGuids.CANBusGuid, canbusControl);
            pages.Add(IOConfigurationControl.WizardPageId, ioConfigControl);

            // The controller gets all pages, the shared WizardControl and the redundant profile
            // from Oem.
            var wizardController = new WizardController(pages, wizardControl, Oem.Profiles.RedundantProfile);

            newProjectControl.IsHiddenPage = false;

            // Fill the combobox
            newProjectControl.FillDevicesComboBox(deviceFilter, true, null);

            wizardController.Options = wizardOptions;

            commonTaskProgramsControl.IsHiddenPage = false;
            commonTaskProgramsControl.LoadObjects(commonObjects, wizardOptions.IsClusterRedundancyEnable, wizardOptions.IsCpuRedundancyEnabled);
            commonTaskProgramsControl.UpdateControlsState(wizardOptions.ProjectProfile, wizardOptions.IsClusterRedundancyEnable, wizardOptions.IsCpuRedundancyEnabled);

            freeTaskProgramControl.IsHiddenPage = false;
            freeTaskProgramControl.LoadObjects(freeObjects, wizardOptions.IsClusterRedundancyEnable, wizardOptions.IsCpuRedundancyEnabled);

            interruptTaskProgramControl.IsHiddenPage = false;
            interruptTaskProgramControl.LoadObjects(interruptObjects, wizardOptions.IsClusterRedundancyEnable, wizardOptions.IsCpuRedundancyEnabled);

            // The options are read back from the controller. The project is then created without a
            // separate directory, and the panel flag is applied again on that object.
            var options = wizardController.Options;
            options.IsToCreateDirectory = false;
            options.IsRedundancyHalfClusterWithoutPanel = !ProjectInfo.IsUsePanel;
            return options;
        }

        /// <summary>
        /// Creates the Profibus Slaves under the Profibus COM0.
        /// </summary>
        /// <param name="project">Project to be created.</param>
        private void CreateProfibusSlaves(IProject project)
        {
            // Without the remotes file, no remotes are created and the remote-module file is not
            // read, even if it exists; the diagnostics GVL is updated in either case.
            if (File.Exists(ProjectInfo.RemotesFilePath))
            {
                RemoteDevicesJson = File.ReadAllText(ProjectInfo.RemotesFilePath);
                // Appends to the existing list and keeps the raw JSON alongside it; the same holds
                // for the remote modules below.
                RemoteDevices.AddRange(JsonConvert.DeserializeObject<List<RemoteIntegration>>(RemoteDevicesJson));

                if (File.Exists(ProjectInfo.ModulesOfRemotesFilePath))
                {
                    RemoteDevicesModulesJson = File.ReadAllText(ProjectInfo.ModulesOfRemotesFilePath);
                    RemoteDevicesModules.AddRange(JsonConvert.DeserializeObject<List<ModuleOfRemoteIntegration>>(RemoteDevicesModulesJson));
                }

                IntegrationOperations.CreateProfibusRemotes(project, RemoteDevices, RemoteDevicesModules);
            }
            GlobalDiagnosticsVariables.UpdateDiagnosticsGvl();
        }

        /// <summary>
        /// Suspends the modification prevention before compiling a cluster redundant project.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The compile event arguments.</param>
        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            // Only the primary project is checked; nothing happens when no project is open or
            // cluster redundancy is off.
            IProject activeProject = AP.Deps.Engine.Projects.PrimaryProject;
            if (activeProject != null && RedundancyHelper.IsClusterRedundantEnabled(activeProject.Handle))
                IntegrationOperations.SuspendPreventModification();
        }

        /// <summary>
        /// Resumes the modification prevention after compiling a cluster redundant project.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The compile event arguments.</param>
        private void OnAfterCompile(object sender, CompileEventArgs e)
        {
            // Uses the same condition as OnBeforeCompile, so the resume pairs with the earlier
            // suspend.
            IProject activeProject = AP.Deps.Engine.Projects.PrimaryProject;
            if (activeProject != null && RedundancyHelper.IsClusterRedundantEnabled(activeProject.Handle))
                IntegrationOperations.ResumePreventModification();
        }

    }
}
