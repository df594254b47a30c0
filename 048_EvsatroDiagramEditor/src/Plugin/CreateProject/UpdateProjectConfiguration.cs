namespace Evsatro.DiagramEditor.Plugin.CreateProject
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using IntegrationTools.ArchitexToMasterTool;
    using Newtonsoft.Json;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    /// <summary>
    /// Class to update the project configuration.
    /// </summary>
    public class UpdateProjectConfiguration : IDisposable
    {
        /// <summary>
        /// Parameter of the project settings.
        /// </summary>
        private ProjectIntegration projectInfo = new ProjectIntegration();

        /// <summary>
        /// Parameter to store the modules list.
        /// </summary>
        private string jsonModules = string.Empty;

        /// <summary>
        /// Parameter to store the networking nets list.
        /// </summary>
        private string jsonNets = string.Empty;

        /// <summary>
        /// Parameter to store the profibus remotes list.
        /// </summary>
        private string jsonRemotes = string.Empty;

        /// <summary>
        /// Parameter to store the profibus remotes modules list.
        /// </summary>
        private string jsonModulesOfRemotes = string.Empty;

        /// <summary>
        /// Hold a list of modules to be updated in device list.
        /// </summary>
        private List<DeviceIntegration> deviceIntegrations = new List<DeviceIntegration>();

        /// <summary>
        /// Parameters to store the Remotes to be integrated.
        /// </summary>
        private List<RemoteIntegration> remotesIntegration = new List<RemoteIntegration>();

        /// <summary>
        /// Parameters to store the ModulesOfRemotes to be integrated.
        /// </summary>
        private List<ModuleOfRemoteIntegration> remoteModulesIntegration = new List<ModuleOfRemoteIntegration>();

        /// <summary>
        /// The list of GVL integrations configurtion.
        /// </summary>
        private List<global::IntegrationTools.ArchitexToMasterTool.GvlIntegration> requiredGVLs = new List<global::IntegrationTools.ArchitexToMasterTool.GvlIntegration>();

        /// <summary>
        /// The list of POU integrations configurtion.
        /// </summary>
        private List<global::IntegrationTools.ArchitexToMasterTool.PouIntegration> requiredPOUs = new List<global::IntegrationTools.ArchitexToMasterTool.PouIntegration>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateProjectConfiguration"/> class.
        /// </summary>
        public UpdateProjectConfiguration()
        {
            this.IsValidProject = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is a valid project.
        /// </summary>
        public bool IsValidProject { get; set; }

        /// <summary>
        /// Gets or sets the Profile.
        /// </summary>
        public string Profile { get; set; }

        /// <summary>
        /// Gets or sets the RackBase.
        /// </summary>
        public RackBase RackShape { get; set; }

        /// <summary>
        /// Executes the startup routines, this routine expects to receive a array of strings with 5 positions:
        /// - 0. The rack JSON data.
        /// - 1. The Profile.
        /// - 2. The PLCa range start (not used).
        /// - 3. The PLCa range (not used).
        /// - 4. The project integration JSON file path.
        /// </summary>
        /// <param name="arguments">The startup routines arguments.</param>
        public void Run(string[] arguments)
        {
            // Exactly five arguments are required; any other count marks the project invalid and
            // does nothing else.
            if (arguments.Count().Equals(5))
            {
                var jsonData = arguments[0];
                var profile = arguments[1];
                var plcaRangeStart = arguments[2];
                var plcaRange = arguments[3];

                var newBaseJsonFile = arguments[4];

                // Validates the rack
                if (RackHelper.ValidateRack(jsonData))
                {
                    this.RackShape = RackHelper.Rack(jsonData);
                }
                else
                {
                    this.IsValidProject = false;
                    // Both validations always run, so the user sees every error at once rather
                    // than only the first one.
                    VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.CreateProject_RackIncompatible, jsonData, MasterToolOEMCustomization.ProductName));
                }

                // Validates the profile
                if (ProjectScriptHelper.ValidateProfile(profile))
                {
                    this.Profile = profile;
                }
                else
                {
                    this.IsValidProject = false;
                    VeltebexMessageBox.ShowError(Strings.ProjectConstraintsVerifier_InvalidProjectProfile);
                }

                // get jsonPaths of GVL and POU in the new_base_project folder
                var routinesJson = File.ReadAllText(newBaseJsonFile);
                this.projectInfo = JsonConvert.DeserializeObject<ProjectIntegration>(routinesJson);

                var project = SystemInstances.Engine.Projects.PrimaryProject;
                // Updates run only when both rack and profile validated and a primary project is
                // open; otherwise nothing in the project is changed, although the integration file
                // has still been read.
                if (this.IsValidProject && project != null)
                {
                    // Modules go first because networks and Profibus remotes attach to devices the
                    // module update creates or removes.
                    this.UpdateModules(project);
                    this.SetNetworkConfiguration(project);
                    this.UpdateProfibusSlaves(project);

                    // Update diagnostics variables after close updates project configuration
                    GlobalDiagnosticsVariables.UpdateDiagnosticsGvl();

                    // Update PLCa Profile
                    ProjectScriptHelper.UpdateProjectProfile(project, this.Profile);

                    // GVLs and POUs are applied after the profile update, then redundancy routines
                    // run on the finished configuration.
                    this.UpdateGvlsAndPous(project);

                    // Run profibus redundancy routines
                    ProjectScriptHelper.RunProfibusRedundancyRoutines(project);
                    // The return information is generated last so it captures the GUIDs assigned
                    // by all the preceding updates.
                    this.GenerateReturnInformation(project);
                }
            }
            else
            {
                this.IsValidProject = false;
                VeltebexMessageBox.ShowError(Strings.CreateProject_InvalidArguments);
            }
        }

        /// <summary>
        /// Releases the instance.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Responsible for updating modules.
        /// </summary>
        /// <param name="project">The Master Tool project.</param>
        private void UpdateModules(IProject project)
        {
            // Without a modules file the rack is left untouched and jsonModules stays empty for
            // the return step.
            if (File.Exists(this.projectInfo.ModulesFilePath))
            {
                this.jsonModules = File.ReadAllText(this.projectInfo.ModulesFilePath);
                this.deviceIntegrations = JsonConvert.DeserializeObject<List<DeviceIntegration>>(this.jsonModules);

                // The first rack of the CPU configuration is the one synchronised; other racks are
                // not touched here.
                var cpuBase = Configuration.FindDevice(CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject) as CpuDataBase;
                if (cpuBase != null)
                {
                    var rackBase = cpuBase.Configuration.GetRacks().FirstOrDefault() as RackDataBase;
                    if (rackBase != null)
                    {
                        var modulesGuids = this.deviceIntegrations.Where(module => module.IntegrationGuid != Guid.Empty).Select(module => module.IntegrationGuid);
                        // Lazily evaluated, so it is enumerated again by Any() and by
                        // RemoveModules; any rack device GUID that the export no longer lists is
                        // removed, while Guid.Empty entries are ignored.
                        var rackModulesNotInConfigurationList = rackBase.GetDeviceList().Where(guid => guid != Guid.Empty && !modulesGuids.Contains(guid));
                        // A module with an empty IntegrationGuid has never been integrated and
                        // always forces a rebus; an already integrated module forces it only when
                        // flagged Modified.
                        var hasGuidUpdate = this.deviceIntegrations.Any(module => module.IntegrationGuid == Guid.Empty || (module.IntegrationGuid != Guid.Empty && module.Modified));
                        // The rack counts as changed only when the project's current rack maps to
                        // a rack shape whose concrete type differs from the validated RackShape; a
                        // rack that maps to no shape never triggers an update on its own.
                        var isRackTypeUpdated = DeviceBuilder.FindDevice(rackBase) is RackBase rack && rack.GetType() != this.RackShape.GetType();

                        // if there is some module that is not in the configuration list or has guid update or the rack type has changed, update the bus and modules
                        if (rackModulesNotInConfigurationList.Any() || hasGuidUpdate || isRackTypeUpdated)
                        {
                            // Clean Profibus Redundancy links
                            ProjectScriptHelper.ResetProfibusRedundancy(project, rackBase);

                            ProjectScriptHelper.RemoveModules(project, cpuBase, rackBase, rackModulesNotInConfigurationList);
                            ProjectScriptHelper.UpdateBusAndModules(project, cpuBase, rackBase, this.RackShape, this.deviceIntegrations);

                            // Reconfigure the Profibus Redundancy links
                            ProjectScriptHelper.SetProfibusRedundancy(project, this.deviceIntegrations);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Responsible for updating profibus slaves.
        /// </summary>
        /// <param name="project">The Master Tool project.</param>
        private void UpdateProfibusSlaves(IProject project)
        {
            if (File.Exists(this.projectInfo.RemotesFilePath))
            {
                this.jsonRemotes = File.ReadAllText(this.projectInfo.RemotesFilePath);
                this.remotesIntegration = JsonConvert.DeserializeObject<List<global::IntegrationTools.ArchitexToMasterTool.RemoteIntegration>>(this.jsonRemotes);

                if (File.Exists(this.projectInfo.ModulesOfRemotesFilePath))
                {
                    this.jsonModulesOfRemotes = File.ReadAllText(this.projectInfo.ModulesOfRemotesFilePath);
                    this.remoteModulesIntegration = JsonConvert.DeserializeObject<List<global::IntegrationTools.ArchitexToMasterTool.ModuleOfRemoteIntegration>>(this.jsonModulesOfRemotes);
                }
                else
                {
                    // Remote modules are reset when their file is absent so stale data from a
                    // previous run cannot keep slaves alive or be written back.
                    this.jsonModulesOfRemotes = string.Empty;
                    this.remoteModulesIntegration = new List<ModuleOfRemoteIntegration>();
                }

                // Category 32 selects the Profibus devices; the slave tree beneath each one is
                // walked recursively to collect every slave and nested module GUID.
                var profibus = CoDeSysDeviceHelper.GetDevicesByCategory(project.Handle, 32).ToList();
                var profibusSlavesGuids = new List<Guid>();
                foreach (var dev in profibus)
                {
                    var guids = Evsatro.Devices.ProfibusHelper.RecursiveProfibusGet(dev.MetaObject).Select(metaObject => metaObject.ObjectGuid);
                    profibusSlavesGuids.AddRange(guids);
                }

                var remotesGuids = this.remotesIntegration.Where(remote => remote.IntegrationGuid != Guid.Empty).Select(remote => remote.IntegrationGuid);
                var modulesGuids = this.remoteModulesIntegration.Where(module => module.IntegrationGuid != Guid.Empty).Select(module => module.IntegrationGuid);
                // A Profibus device survives only if its GUID appears among the exported remotes
                // or remote modules; with an empty export every existing slave found under
                // category 32 is removed.
                var slavesGuidsNotInConfigurationList = profibusSlavesGuids.Where(guid => guid != Guid.Empty && !remotesGuids.Contains(guid) && !modulesGuids.Contains(guid));

                // Removal runs before the update and move so that remotes dropped from the export
                // do not collide with the ones being created or relocated.
                ProjectScriptHelper.RemoveDevices(project, slavesGuidsNotInConfigurationList);
                ProjectScriptHelper.UpdateProfibusRemotes(project, this.remotesIntegration, this.remoteModulesIntegration);
                ProjectScriptHelper.MoveProfibusRemotes(project, this.remotesIntegration);
            }
        }

        /// <summary>
        /// Responsible for setting communication settings.
        /// </summary>
        /// <param name="project">The Master Tool project.</param>
        private void SetNetworkConfiguration(IProject project)
        {
            if (File.Exists(this.projectInfo.NetsFilePath))
            {
                // deserialize the contents of NetsFilePath and take only the ones with empty GUID or modified.
                this.jsonNets = File.ReadAllText(this.projectInfo.NetsFilePath);
                var netsToIntegrate = JsonConvert.DeserializeObject<List<NetworkIntegration>>(this.jsonNets);

                // determine the DeviceObject from the network and get its connectors.
                IDeviceObject deviceObject = null;
                IEnumerable<IExplicitConnector> connectors = null;
                foreach (var net in netsToIntegrate)
                {
                    // Only new nets (empty GUID) or modified ones are written; unchanged nets keep
                    // their existing parameters.
                    if (net.IntegrationGuid == Guid.Empty || net.Modified)
                    {
                        // The device lookup is reused while consecutive nets name the same device
                        // (case-insensitive), so grouping nets by device in the export avoids
                        // repeated searches. The connector list is only refreshed with the device,
                        // so nets for one device are assumed to share ConnectorModuleType.
                        var searchNewDevice = deviceObject == null || !deviceObject.MetaObject.Name.Equals(net.DeviceName, StringComparison.OrdinalIgnoreCase);
                        deviceObject = searchNewDevice ? CoDeSysDeviceHelper.GetDeviceByName(project.Handle, net.DeviceName) : deviceObject;
                        connectors = searchNewDevice ? ParameterHelper.GetExplicitConnectors(deviceObject, net.ConnectorModuleType) : connectors;
                        foreach (var connector in connectors)
                        {
                            // If names of the connectors are equal, so we have the IExplicitConnector.
                            if (net.InterfaceName.Equals(connector.MetaObject.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                ProjectScriptHelper.SaveNetParameters(this.projectInfo, net, connector);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Responsible for updating the GVLs and POUs.
        /// </summary>
        /// <param name="project">The Master Tool project.</param>
        private void UpdateGvlsAndPous(IProject project)
        {
            // The library is added before the GVLs and POUs are written so their code can
            // reference it.
            LibraryHelper.AddLibraryToProject(project.Handle, "ASX_Nexto", "Veltebex SA");

            // A missing GVL or POU file leaves the corresponding list empty, and the update still
            // runs with what is available.
            if (File.Exists(this.projectInfo.GVLsFilePath))
            {
                var routinesGvlJson = File.ReadAllText(this.projectInfo.GVLsFilePath);
                this.requiredGVLs = JsonConvert.DeserializeObject<List<global::IntegrationTools.ArchitexToMasterTool.GvlIntegration>>(routinesGvlJson);
            }

            if (File.Exists(this.projectInfo.POUsFilePath))
            {
                var routinesPouJson = File.ReadAllText(this.projectInfo.POUsFilePath);
                this.requiredPOUs = JsonConvert.DeserializeObject<List<global::IntegrationTools.ArchitexToMasterTool.PouIntegration>>(routinesPouJson);
            }

            // Add/update GVLs and POUs
            ProjectScriptHelper.UpdateGvlsAndPous(project, this.requiredGVLs, this.requiredPOUs);
        }

        private void GenerateReturnInformation(IProject project)
        {
            // One dictionary is shared by all return calls so identifiers collected from modules,
            // nets and remotes end up in a single map.
            var idGuids = new Dictionary<string, Guid>();

            // Generate return devices
            ProjectScriptHelper.GenerateReturnDevices(project, this.projectInfo.ModulesFilePath, this.jsonModules, idGuids);

            // Generate return Networking nets
            ProjectScriptHelper.GenerateReturnNets(project, this.projectInfo, this.jsonNets, idGuids);

            // Generate return Profibus remotes
            ProjectScriptHelper.GenerateReturnDevices(project, this.projectInfo.RemotesFilePath, this.jsonRemotes, idGuids);

            // Generate return Profibus remotes modules
            ProjectScriptHelper.GenerateReturnDevices(project, this.projectInfo.ModulesOfRemotesFilePath, this.jsonModulesOfRemotes, idGuids);
        }
    }
}
