/*
 * Applies an external integration description to the primary project. Run checks five arguments
 * (rack, profile, two unused values and the path of an integration JSON file) and records an error
 * code for each invalid one. If the project stays valid, Run drives a fixed sequence of updates;
 * otherwise it ends in FinalizeWithError. The integration file becomes ProjectInfo, whose paths
 * point to further JSON files for rack modules, Profibus remotes and modules of remotes.
 * UpdateModules and UpdateProfibusSlaves load these into shared lists, delete project devices
 * whose GUIDs are no longer listed, then hand the lists to IntegrationOperations to add or update
 * devices.
 */
namespace Evsatro.DiagramEditor.CreateProject
{
    #region

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Online;
    using _3S.ElreVia.DeviceObject;
    using Newtonsoft.Json;
    using IntegrationTools.ArchitexToMasterTool;
    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Resources;

    #endregion

    /// <summary>
    ///     UpdateProjectConfiguration class.
    /// </summary>
    public class UpdateProjectConfiguration : CommonProject
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="UpdateProjectConfiguration" /> class.
        /// </summary>
        public UpdateProjectConfiguration()
        {
            // Starts as valid; Run carries out the update only while this flag is still true when
            // the project is checked.
            this.IsValidProject = true;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Runs the specified arguments.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        public void Run(string[] arguments)
        {
            // Clearing both result lists first means a reused instance reports only the errors of
            // this run.
            this.ResultErrorCodes.Clear();
            this.ResultErrorMessages.Clear();

            //Validations
            if (arguments.Length != 5)
            {
                // The argument count is fixed at five, matched to the positional reads that
                // follow.
                this.RegisterExecutionError(
                    10260001,
                    Strings.CreateProject_InvalidArguments);

                this.FinalizeWithError();
            }

            var rack = arguments[0];
            var profile = arguments[1];
            var cycleTime = arguments[2]; // NOTE: Not used yet.
            var wiaEnabled = arguments[3]; // NOTE: Not used yet.
            var projectIntegration = arguments[4];

            // The rack name and the product name are passed as message arguments so the error text
            // can name both.
            this.ValidateParameter(
                this.ValidateRack,
                rack,
                10260002,
                Strings.CreateProject_RackIncompatible,
                new[] { rack, MasterToolOEMCustomization.ProductName, });

            this.ValidateParameter(
                this.ValidateProfile,
                profile,
                10260003,
                Strings.ProjectConstraintsVerifier_InvalidProjectProfile);

            // ValidateParameter's result gates the read, so the integration file is opened only
            // after File.Exists has accepted the path.
            if (this.ValidateParameter(
                    File.Exists,
                    projectIntegration,
                    10260009,
                    Strings.CreateProject_InvalidIntegrationFile))
            {
                var jsonProjectIntegration = File.ReadAllText(projectIntegration);
                // ProjectInfo supplies the modules, remotes and modules-of-remotes file paths used
                // by the update methods below.
                this.ProjectInfo =
                    JsonConvert.DeserializeObject<ProjectIntegration>(jsonProjectIntegration);
            }

            // A missing primary project takes the same error path as a failed validation.
            var project = AP.Deps.Engine.Projects.PrimaryProject;

            if (this.IsValidProject && project != null)
            {
                // Runs before the update steps, which append to the integration lists with
                // AddRange rather than replacing them.
                this.ClearIntegrationLists();

                // Add / update / remove modules.
                this.UpdateModules(project);

                //Apply network configuration.
                this.SetNetworkConfiguration(project);

                // Runs after UpdateModules and the network configuration.
                this.UpdateProfibusSlaves(project);

                //Update GVL_Diagnostics.
                GlobalDiagnosticsVariables.UpdateDiagnosticsGvl();

                //Apply specific profile configuration.
                IntegrationOperations.UpdateProjectProfile(project, this.Profile);

                //Update GVL and Programs.
                this.ProcessGvlsAndPous(project);

                // Comes after the GVL and POU processing, as the last change before the return
                // information is built.
                IntegrationOperations.RunProfibusRedundancyRoutines(project);

                //Build CustomProperties and buildResult.
                this.GenerateReturnInformation(project);
            }
            else
            {
                this.FinalizeWithError();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Updates the modules.
        /// </summary>
        /// <param name="project">The project.</param>
        private void UpdateModules(IProject project)
        {
            // Without a modules file the rack is left untouched; no modules are added or removed.
            if (File.Exists(this.ProjectInfo.ModulesFilePath))
            {
                this.LocalDevicesJson = File.ReadAllText(this.ProjectInfo.ModulesFilePath);
                this.LocalDevices.AddRange(
                    JsonConvert.DeserializeObject<List<DeviceIntegration>>(
                        this.LocalDevicesJson));

                // The integration data is matched to the project through the CPU; if its
                // configuration entry is not CpuDataBase, nothing is changed.
                var cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
                var cpuData = Configuration.FindDevice(cpu.MetaObject) as CpuDataBase;
                if (cpuData != null)
                {
                    // Only the first rack of the CPU configuration is compared and updated.
                    var rackData = cpuData.Configuration.GetRacks().FirstOrDefault();
                    if (rackData != null)
                    {
                        // Modules with an empty GUID are new and have no counterpart in the
                        // project yet, so they cannot protect a device from removal.
                        var modulesGuids =
                            this.LocalDevices.Where(
                                    module => module.IntegrationGuid != Guid.Empty)
                                .Select(module => module.IntegrationGuid);

                        // Deferred query, re-evaluated on each enumeration. Example: the rack
                        // holds A and B and the JSON lists A and one new module, so B is selected
                        // for removal.
                        var deviceToRemove = rackData.GetDeviceList()
                                .Where(
                                    guid => guid != Guid.Empty
                                            && !modulesGuids.Contains(guid));

                        // True when any module is new (empty GUID) or an existing one is flagged
                        // Modified.
                        var renewedBusModules =
                            this.LocalDevices.Any(
                                module => module.IntegrationGuid == Guid.Empty
                                          || (module.IntegrationGuid != Guid.Empty
                                              && module.Modified));

                        // Validate if the shape of rack has been changed.
                        var actualParentTypes = DeviceBuilder.FindDevice(rackData) as RackBase;
                        // Compares the runtime type of the current rack shape with that of
                        // RackShape; a rack with no shape found counts as unchanged.
                        var isRackShapeChanged = actualParentTypes != null
                                                && actualParentTypes.GetType()
                                                !=  RackShape.GetType();

                        // Any removal, new or modified module, or change of rack type triggers the
                        // whole rebuild; otherwise the rack is left as it is.
                        if (deviceToRemove.Any() || renewedBusModules || isRackShapeChanged)
                        {
                            // Redundancy is reset before modules are removed and rebuilt, and set
                            // again from LocalDevices once they are in place.
                            IntegrationOperations.ResetProfibusRedundancy(project, rackData);

                            IntegrationOperations.RemoveModules(
                                project,
                                cpuData,
                                rackData,
                                deviceToRemove);

                            IntegrationOperations.UpdateBusAndModules(
                                project,
                                cpuData,
                                rackData,
                                this.RackShape,
                                this.LocalDevices);

                            IntegrationOperations.SetProfibusRedundancy(project, this.LocalDevices);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Updates the profibus slaves.
        /// </summary>
        /// <param name="project">The project.</param>
        private void UpdateProfibusSlaves(IProject project)
        {
            // Without a remotes file no Profibus device is removed, updated or moved.
            if (File.Exists(this.ProjectInfo.RemotesFilePath))
            {
                // Get data from json files.
                this.RemoteDevicesJson = File.ReadAllText(this.ProjectInfo.RemotesFilePath);
                this.RemoteDevices.AddRange(
                    JsonConvert.DeserializeObject<List<RemoteIntegration>>(this.RemoteDevicesJson));

                // The modules-of-remotes file is optional; without it only remote GUIDs protect
                // existing devices from removal.
                if (File.Exists(this.ProjectInfo.ModulesOfRemotesFilePath))
                {
                    this.RemoteDevicesModulesJson =
                        File.ReadAllText(this.ProjectInfo.ModulesOfRemotesFilePath);
                    this.RemoteDevicesModules.AddRange(
                        JsonConvert.DeserializeObject<List<ModuleOfRemoteIntegration>>(
                            this.RemoteDevicesModulesJson));
                }

                // Every DP master is searched recursively, so remotes and their modules at any
                // depth are collected.
                var devicesData = CoDeSysDeviceHelper.GetDevicesByCategory(
                        project.Handle,
                        DeviceCategories.DPMasterCategory)
                    .ToList();

                var remoteGuids = new List<Guid>();
                foreach (var module in devicesData)
                {
                    var guidsFound =
                        ProfibusHelper.RecursiveProfibusGet(module.MetaObject)
                            .Select(metaObject => metaObject.ObjectGuid);

                    remoteGuids.AddRange(guidsFound);
                }

                var remotesGuids =
                    this.RemoteDevices.Where(
                            remote => remote.IntegrationGuid != Guid.Empty)
                        .Select(remote => remote.IntegrationGuid);

                var modulesGuids = this.RemoteDevicesModules.Where(
                        module => module.IntegrationGuid != Guid.Empty)
                    .Select(module => module.IntegrationGuid);

                // A device is kept if its GUID appears in either JSON list. Example: the project
                // holds R1, M1 and R2, and the files list R1 and M1, so only R2 is removed.
                var profibusDeviceToRemove = remoteGuids.Where(
                    guid => guid != Guid.Empty
                            && !remotesGuids.Contains(guid)
                            && !modulesGuids.Contains(guid));

                // Obsolete devices are removed before remotes are updated and moved, so later
                // steps work only on listed devices.
                IntegrationOperations.RemoveDevices(project, profibusDeviceToRemove);

                IntegrationOperations.UpdateProfibusRemotes(
                    project,
                    this.RemoteDevices,
                    this.RemoteDevicesModules);

                IntegrationOperations.MoveProfibusRemotes(project, this.RemoteDevices);
            }
        }
        #endregion
    }
}
