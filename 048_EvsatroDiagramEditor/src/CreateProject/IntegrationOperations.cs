/*
 * Applies an integration description to a project: rack modules, Profibus remotes and their
 * modules, GVLs, POUs and network parameters. Module updates first take the integration's existing
 * modules off the rack, swap the rack if its type changed, then create or re-add each module.
 * Profibus remotes and modules are created through the add-device command, then get their
 * parameters set through an Editor. Every master touched is gathered in a static guid list that
 * RunProfibusRedundancyRoutines later passes to UpdateNX5001. GVLs and POUs whose declarations use
 * direct addresses go into a suspend list kept as an auxiliary project file, and the Generate
 * methods write resolved device guids back into the integration JSON files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CodeBase;
using CodeBase.Extensions;
using CodeBase.Gvl;
using CodeBase.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.Wizard;
using Evsatro.DiagramEditor.Base;
using Evsatro.DiagramEditor.Wizard;
using Evsatro.Utilities;
using IntegrationTools.ArchitexToMasterTool;
using Protocols.PreventModification;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Redundancy;
using ShapeControllers = Evsatro.Devices.ShapeControllers;

namespace Evsatro.DiagramEditor.CreateProject
{
    /// <summary>
    /// All state lives in static fields, so it is shared by every caller and every project in the
    /// process.
    /// </summary>
    public static class IntegrationOperations
    {
        /// <summary>
        /// Filled only by AddToRedundantProfibusMasterList and read by
        /// RunProfibusRedundancyRoutines. Nothing in this class clears it, so entries build up for
        /// the life of the process.
        /// </summary>
        private static readonly List<Guid> RedundantProfibusMasterGuids = new List<Guid>();

        /// <summary>
        /// Keeps the guids of integration GVLs and POUs whose declarations match
        /// DirectAddresingRegexPattern. The list is held in memory and also serialized as JSON into
        /// an auxiliary file entry of the project.
        /// </summary>
        private static class ObjectsToSuspend
        {
            /// <summary>
            /// Key of the auxiliary file entry. Changing it leaves lists saved under the old key
            /// unread.
            /// </summary>
            private const string ObjectsToSuspendFileName = "ObjectsToSuspend_061f9c95";
            private static List<Guid> objectsToSuspend = new List<Guid>();

            /// <summary>
            /// Loads lazily: the saved list is read from the project only while the in-memory list
            /// is empty, and adding a guid goes through this property so the stored list is loaded
            /// first.
            /// </summary>
            public static List<Guid> All
            {
                get
                {
                    // An empty list counts as "not loaded", so a project with no saved entry, or a
                    // saved empty array, is read again on every access. Once the list holds a guid
                    // it is never reread, even if the primary project changes.
                    if (!objectsToSuspend.Any())
                    {
                        var suspendListStr = LoadFromProject();

                        if (!string.IsNullOrEmpty(suspendListStr))
                        {
                            // Replaces the list instance with the stored JSON array of guids, in
                            // the format written by SaveToProject.
                            objectsToSuspend = JsonConvert.DeserializeObject<List<Guid>>(suspendListStr);
                        }
                    }

                    return objectsToSuspend;
                }
            }

            /// <summary>
            /// Goes through All so the saved list is loaded before the guid is appended. A guid
            /// already present is not added twice.
            /// </summary>
            public static void Add(Guid guid)
            {
                var all = All;
                if (!all.Contains(guid))
                {
                    all.Add(guid);
                }
            }

            public static void SaveToProject(IProject project)
            {
                // Serializes through All, so a list never touched in this session is loaded from
                // the project and written back unchanged rather than overwritten with an empty
                // array.
                string stringToSave = JsonConvert.SerializeObject(All);

                using (var memoryStream = new MemoryStream())
                {
                    using (var writer = new StreamWriter(memoryStream))
                    {
                        writer.Write(stringToSave);
                        writer.Flush();
                        // The writer leaves the position at the end of the data. Rewinding lets
                        // the entry be read from the first byte.
                        memoryStream.Seek(0, SeekOrigin.Begin);

                        // Stays inside the writer's using block because disposing the StreamWriter
                        // also closes the memory stream.
                        AP.ObjectManager.PutAuxiliaryFileEntry(project.Handle, ObjectsToSuspendFileName, memoryStream);
                    }
                }
            }

            private static string LoadFromProject()
            {
                var result = string.Empty;
                // Reads from the primary project, not from the project given to SaveToProject. If
                // there is no primary project, the result stays empty.
                var project = AP.Deps.Engine.Projects.PrimaryProject;

                if (project != null && AP.ObjectManager.ExistsAuxiliaryFileEntry(project.Handle, ObjectsToSuspendFileName))
                {
                    // The reader wraps an empty memory stream. GetAuxiliaryFileEntry fills its
                    // BaseStream, which is then rewound so ReadToEnd returns the whole stored
                    // string.
                    using (var memoryStream = new StreamReader(new MemoryStream()))
                    {
                        AP.ObjectManager.GetAuxiliaryFileEntry(project.Handle, ObjectsToSuspendFileName, memoryStream.BaseStream);
                        memoryStream.BaseStream.Seek(0, SeekOrigin.Begin);
                        result = memoryStream.ReadToEnd();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Matches a space, "AT" or "at", one or more spaces, '%', one of I/Q/M, one of X/D/B/W/L,
        /// digits, and an optional dot with at most one more digit. For example, "x AT %IX0.1" and
        /// "y at %MW10" match, while "At %IX0" does not. The pattern is not anchored, so it can
        /// match anywhere in the declaration text.
        /// </summary>
        private const string DirectAddresingRegexPattern = " (AT|at) {1,}%[IQM][XDBWL]\\d{1,}\\.?\\d?";

        private const long ProfibusMasterRedundancyParamId = 2147483654L;
        private const int ProfibusBusConnectorId = 33;
        private const long ProfibusSlaveAddressParamId = 327681L;
        private const long ProfibusSlaveCommonParametersParamId = 327680L;
        private const string UserPrmDataElement = "userPrmData";
        private const string UserParameterElement = "userParameter";
        /// <summary>
        /// SetProfibusRemoteParameters writes the rack byte only when the user parameter data holds
        /// exactly this many bytes.
        /// </summary>
        private const int UserParameterLength = 8;
        /// <summary>
        /// Zero-based position of the byte overwritten with RemoteIntegration.NextoRack.
        /// </summary>
        private const int NextoRackByteIndex = 6;
        private const long ProfibusIoDataDefinitionParamId = 2231369860L;
        private const int ProfibusModuleConnectorId = 36;

        private const long NetIpAddressParamId = 1L;
        private const long NetSubnetMaskParamId = 2L;
        private const long NetGatewayAddressParamId = 3L;
        private const long NetSecondNetworkIpAddressParamId = 4L;
        private const long NetNonActivePlcBIpAddressParamId = 5L;
        private const long NetDeviceAddressParamId = 13L;
        private const long NetNetworkConfigurationSourceParamId = 14L;
        private const long NetIsResetSetFalseParamId = 16L;
        private const long NetObtainIpAddressAutomaticallyParamId = 20L;

        /// <summary>
        /// Guids not present in the project are skipped without error, so stale or repeated guids
        /// do nothing. The object is fetched for reading before it is removed.
        /// </summary>
        public static void RemoveDevices(IProject project, IEnumerable<Guid> devicesToRemove)
        {
            foreach (Guid guid in devicesToRemove)
            {
                if (AP.ObjectManager.ExistsObject(project.Handle, guid))
                {
                    AP.ObjectManager.GetObjectToRead(project.Handle, guid);
                    AP.ObjectManager.RemoveObject(project.Handle, guid);
                }
            }
        }

        /// <summary>
        /// Each module is first detached from the rack model, if the CPU configuration knows it,
        /// and then removed from the project. The rack is saved once at the end, even when no guid
        /// matched.
        /// </summary>
        public static void RemoveModules(IProject project, CpuDataBase cpu, RackDataBase rack, IEnumerable<Guid> modulesToRemove)
        {
            foreach (var moduleGuid in modulesToRemove)
            {
                if (AP.ObjectManager.ExistsObject(project.Handle, moduleGuid))
                {
                    var module = cpu.Configuration.GetDevice(moduleGuid) as ModuleDataBase;
                    if (module != null)
                    {
                        rack.RemoveDevice(module);
                    }

                    AP.ObjectManager.RemoveObject(project.Handle, moduleGuid);
                }
            }

            rack.Save();
        }

        /// <summary>
        /// Remotes are sorted by MasterName so all remotes of one master are handled one after
        /// another. The index counts their position under the current master. For example,
        /// (B,r1),(A,r2),(A,r3) is processed as r2 at 0 and r3 at 1 under A, then r1 at 0 under B.
        /// </summary>
        public static void MoveProfibusRemotes(IProject project, IEnumerable<RemoteIntegration> profibusRemotes)
        {
            IProjectStructure projectStructure = AP.GetProjectStructure(project.Handle);
            if (projectStructure != null)
            {
                List<RemoteIntegration> orderedRemotes = profibusRemotes.OrderBy(remote => remote.MasterName).ToList();
                IPSNode masterNode = null;
                IDeviceObject master = null;
                int index = 0;
                foreach (var remote in orderedRemotes)
                {
                    // masterNode still refers to the previous remote's master here. The index
                    // restarts at 0 when the master name changes, and on the first remote, when
                    // masterNode is null.
                    index = masterNode != null && masterNode.GetName(false) == remote.MasterName ? index : 0;
                    // Reuses the previous master if its name matches. Otherwise it looks the
                    // master up by integration guid when one is known, or by name when the guid is
                    // empty.
                    master = master != null && master.MetaObject.Name == remote.MasterName ? master : remote.MasterIntegrationGuid != Guid.Empty
                        ? CoDeSysDeviceHelper.GetDevice(project.Handle, remote.MasterIntegrationGuid)
                        : CoDeSysDeviceHelper.GetDeviceByName(project.Handle, remote.MasterName);

                    // The master's project-structure node is looked up again only when the master
                    // changes.
                    masterNode = (masterNode != null && masterNode.GetName(false) == remote.MasterName)
                        ? masterNode
                        : projectStructure.FindNode(master.MetaObject.ObjectGuid, true);

                    IDeviceObject profibusDeviceToMove = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, remote.Name);
                    if (profibusDeviceToMove != null && profibusDeviceToMove.MetaObject != null)
                    {
                        IPSNode profibusRemoteDeviceNode = projectStructure.FindNode(profibusDeviceToMove.MetaObject.ObjectGuid, true);

                        // Parent folders are compared by name with invariant culture, not by node
                        // identity.
                        bool isSameParent = masterNode.GetName(false).Equals(profibusRemoteDeviceNode.ParentNode.GetName(false), StringComparison.InvariantCulture);
                        // True when the remote already sits under the right master but at a
                        // position other than the target index.
                        bool isSameParentAndIndex = isSameParent && index != profibusRemoteDeviceNode.Index;

                        // The node is moved when it is under a different parent or at the wrong
                        // position. A remote already in place is left alone, and its master is not
                        // added to the redundancy list.
                        if (!isSameParent || isSameParentAndIndex)
                        {
                            profibusRemoteDeviceNode.Move(masterNode, index);
                            AddToRedundantProfibusMasterList(project, master.MetaObject.ObjectGuid);
                        }
                    }

                    // Incremented even when the remote device is not found by name, so a missing
                    // remote still uses up a position under its master.
                    index++;
                }
            }
        }

        /// <summary>
        /// Works on the first rack of the CPU configuration. If the CPU has no rack, nothing is
        /// done and the view is not refreshed.
        /// </summary>
        public static void UpdateBusAndModules(IProject project, CpuDataBase cpu, RackDataBase oldRackData, RackBase newRackTemplate, IEnumerable<DeviceIntegration> modules)
        {
            RackDataBase rackData = cpu.Configuration.GetRacks().FirstOrDefault();
            if (rackData != null)
            {
                // Only modules that have an integration guid still present in the project are
                // taken off the rack first, which frees their slots before they are placed again.
                // The query is lazy and runs when the loop starts.
                var modulesToDelete = modules.Where(module => module.IntegrationGuid != Guid.Empty && AP.ObjectManager.ExistsObject(project.Handle, module.IntegrationGuid));
                foreach (var module in modulesToDelete)
                {
                    var device = cpu.Configuration.GetDevice(module.IntegrationGuid) as ModuleDataBase;
                    if (device != null)
                    {
                        rackData.RemoveDevice(device);
                    }
                }

                // The rack is replaced only when the runtime type of the old rack's view differs
                // from the template's type. rackData is fetched again afterwards because
                // UpdateRack swaps the rack data in the configuration.
                if ((DeviceBuilder.FindDevice(oldRackData) as RackBase).GetType() != newRackTemplate.GetType())
                {
                    UpdateRack(cpu, oldRackData, newRackTemplate);
                    rackData = cpu.Configuration.GetRacks().FirstOrDefault();
                }

                foreach (var module in modules)
                {
                    // An empty guid means a new module, which is created. A guid that exists means
                    // the module is re-added at its RackSlot. A non-empty guid that no longer
                    // exists in the project is skipped.
                    if (module.IntegrationGuid == Guid.Empty)
                    {
                        CreateModule(project, cpu, rackData, module);
                    }
                    else if (AP.ObjectManager.ExistsObject(project.Handle, module.IntegrationGuid))
                    {
                        UpdateModule(project, cpu, rackData, module);
                    }
                }

                (AP.Frame?.ActiveView as DiagramEditorWrapper)?.ForceRefresh();
            }
        }

        /// <summary>
        /// The index passed to CreateProfibusRemote is the remote's position in the whole
        /// profibusRemotes sequence, not its position under its own master.
        /// </summary>
        public static void UpdateProfibusRemotes(IProject project, IEnumerable<RemoteIntegration> profibusRemotes, IEnumerable<ModuleOfRemoteIntegration> profibusModules)
        {
            int index = 0;
            foreach (RemoteIntegration profibusHead in profibusRemotes)
            {
                // A head's modules are chosen by HeadName equal to the remote's name, ignoring
                // case.
                List<ModuleOfRemoteIntegration> modulesOfProfibusHead = profibusModules.ToList().FindAll(
                    (ModuleOfRemoteIntegration moduleOfHead) => moduleOfHead.HeadName.Equals(profibusHead.Name, StringComparison.OrdinalIgnoreCase));

                // A remote is created when it has no guid or its guid no longer exists in the
                // project. Otherwise it is updated.
                if (profibusHead.IntegrationGuid == Guid.Empty ||
                    !(AP.ObjectManager.ExistsObject(project.Handle, profibusHead.IntegrationGuid)))
                {
                    CreateProfibusRemote(project, profibusHead, modulesOfProfibusHead, index);
                }
                else if (AP.ObjectManager.ExistsObject(project.Handle, profibusHead.IntegrationGuid))
                {
                    UpdateProfibusRemote(project, profibusHead, modulesOfProfibusHead);
                }

                index++;
            }
        }

        /// <summary>
        /// Creates every remote without checking existing guids. No index is given, so
        /// CreateProfibusRemote and its modules get the default of -1.
        /// </summary>
        public static void CreateProfibusRemotes(IProject project, IEnumerable<RemoteIntegration> profibusRemotes, IEnumerable<ModuleOfRemoteIntegration> profibusModules)
        {
            foreach (RemoteIntegration remote in profibusRemotes)
            {
                List<ModuleOfRemoteIntegration> modulesOfProfibusHead = profibusModules.ToList().FindAll(
                    (ModuleOfRemoteIntegration moduleOfHead) => moduleOfHead.HeadName.Equals(remote.Name, StringComparison.OrdinalIgnoreCase));

                CreateProfibusRemote(project, remote, modulesOfProfibusHead);
            }
        }

        /// <summary>
        /// The folders named by all GVLs and all POUs form the required list. FixObjectFolder uses
        /// it so that a folder still wanted by the integration is not renamed away. Duplicates in
        /// the list do no harm because it is only searched.
        /// </summary>
        public static void UpdateGvlsAndPous(IProject project, List<GvlIntegration> gvls, List<PouIntegration> pous)
        {
            List<string> folders = new List<string>();
            var integrationGvlFolders = gvls.Select(gvl => gvl.Folder);
            folders.AddRange(integrationGvlFolders);
            var integrationPousFolders = pous.Select(pou => pou.Folder);
            folders.AddRange(integrationPousFolders);

            foreach (var gvl in gvls)
            {
                // Each call gets its own copy of the folder list.
                Guid gvlGuid = UpdateGvl(project, gvl, folders.ToList());
                // Objects whose declaration contains a direct address are added to the suspend
                // list. This happens for existing and newly created objects alike.
                if (Regex.IsMatch(gvl.VarDeclarationContent, DirectAddresingRegexPattern))
                {
                    ObjectsToSuspend.Add(gvlGuid);
                }
            }

            foreach (var pou in pous)
            {
                Guid pouGuid = UpdatePou(project, pou, folders.ToList());
                if (Regex.IsMatch(pou.VarDeclarationContent, DirectAddresingRegexPattern))
                {
                    ObjectsToSuspend.Add(pouGuid);
                }
            }

            // On a redundant cluster, every guid in the suspend list, including ones saved by
            // earlier runs, is registered as a non-redundant area.
            if (RedundancyHelper.IsClusterRedundantEnabled(project.Handle))
            {
                UpdateRedundancyObjectAreas(project, ObjectsToSuspend.All);
            }

            // Saved last so the stored list includes this run's additions.
            ObjectsToSuspend.SaveToProject(project);
        }

        /// <summary>
        /// Iterates the persisted suspend list. Calls here are expected to be balanced by
        /// ResumePreventModification over the same guids.
        /// </summary>
        public static void SuspendPreventModification()
        {
            foreach (Guid objectGuid in ObjectsToSuspend.All)
            {
                AP.Deps.PreventObjectModification.Suspend(objectGuid);
            }
        }

        public static void ResumePreventModification()
        {
            foreach (Guid objectGuid in ObjectsToSuspend.All)
            {
                AP.Deps.PreventObjectModification.Resume(objectGuid);
            }
        }

        /// <summary>
        /// Clears Profibus master redundancy on the rack's modules. Empty guids are skipped, and a
        /// guid equal to the one just handled is skipped, so repeats next to each other are
        /// processed once. Repeats that are not adjacent are not filtered.
        /// </summary>
        public static void ResetProfibusRedundancy(IProject project, RackDataBase rackData)
        {
            Guid prevProfibusDeviceGuid = Guid.Empty;
            foreach (Guid deviceGuid in rackData.GetDeviceList())
            {
                if (deviceGuid != Guid.Empty && deviceGuid != prevProfibusDeviceGuid)
                {
                    IDeviceObject deviceObject = CoDeSysDeviceHelper.GetDevice(project.Handle, deviceGuid);
                    ModuleDataBase moduleDataBase = Configuration.FindDevice(deviceObject.MetaObject.ObjectGuid, project.Handle) as ModuleDataBase;
                    if (moduleDataBase != null)
                    {
                        ShapeControllers.DevicesBase.ModuleBase moduleView = DeviceBuilder.FindDevice(moduleDataBase) as ShapeControllers.DevicesBase.ModuleBase;
                        if (moduleView != null && ProfibusHelper.IsProfibusMaster(moduleView.Categories))
                        {
                            // The redundancy parameter is looked up on the device's first
                            // connector only.
                            IParameter profibusMasterRedundancyParam = ParameterHelper.GetConnectorParameter(ProfibusMasterRedundancyParamId, deviceObject.Connectors[0]);
                            // Only masters whose redundancy value is "1" are changed, to "0".
                            // Other values are left as they are.
                            if (profibusMasterRedundancyParam != null
                                && profibusMasterRedundancyParam.Value.Equals("1", StringComparison.OrdinalIgnoreCase))
                            {
                                Editor profibusMasterEditor = new Editor(deviceObject.MetaObject);
                                ParameterHelper.SetParameter("0", profibusMasterEditor, profibusMasterRedundancyParam);

                                profibusMasterEditor.Save(true);
                                // The device is fetched again after saving so UpdateNX5001
                                // receives the object as stored.
                                deviceObject = CoDeSysDeviceHelper.GetDevice(project.Handle, deviceGuid);

                                AP.Deps.ProfibusRedundancy.UpdateNX5001(project.Handle, deviceObject.MetaObject.ObjectGuid);
                            }
                        }
                    }

                    prevProfibusDeviceGuid = deviceGuid;
                }
            }
        }

        /// <summary>
        /// Sets redundancy to "1" on each module flagged IsRedundant that is a Profibus master and
        /// has the redundancy parameter. Modules not flagged are left untouched here. The device is
        /// resolved by integration guid, or by name when the guid is empty.
        /// </summary>
        public static void SetProfibusRedundancy(IProject project, IEnumerable<DeviceIntegration> modules)
        {
            foreach (DeviceIntegration module in modules)
            {
                IDeviceObject deviceObject = module.IntegrationGuid != Guid.Empty
                    ? CoDeSysDeviceHelper.GetDevice(project.Handle, module.IntegrationGuid)
                    : CoDeSysDeviceHelper.GetDeviceByName(project.Handle, module.Name);

                ModuleDataBase moduleDataBase = Configuration.FindDevice(deviceObject.MetaObject.ObjectGuid, project.Handle) as ModuleDataBase;
                if (moduleDataBase != null)
                {
                    ShapeControllers.DevicesBase.ModuleBase moduleView = DeviceBuilder.FindDevice(moduleDataBase) as ShapeControllers.DevicesBase.ModuleBase;
                    if (moduleView != null && ProfibusHelper.IsProfibusMaster(moduleView.Categories))
                    {
                        IParameter profibusmasterRedundancyParam = ParameterHelper.GetConnectorParameter(ProfibusMasterRedundancyParamId, deviceObject.Connectors[0]);
                        if (profibusmasterRedundancyParam != null && module.IsRedundant)
                        {
                            // Passes true because the parameter's presence was just checked, which
                            // skips the lookup in AddToRedundantProfibusMasterList.
                            AddToRedundantProfibusMasterList(project, deviceObject.MetaObject.ObjectGuid, true);

                            Editor profibusMasterEditor = new Editor(deviceObject.MetaObject);
                            ParameterHelper.SetParameter("1", profibusMasterEditor, profibusmasterRedundancyParam);
                            profibusMasterEditor.Save(true);

                            // Resolved again the same way after saving so UpdateNX5001 works on
                            // the stored object.
                            deviceObject = module.IntegrationGuid != Guid.Empty
                                ? CoDeSysDeviceHelper.GetDevice(project.Handle, module.IntegrationGuid)
                                : CoDeSysDeviceHelper.GetDeviceByName(project.Handle, module.Name);

                            AP.Deps.ProfibusRedundancy.UpdateNX5001(project.Handle, deviceObject.MetaObject.ObjectGuid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A guid already in the list is ignored. Unless the caller has already confirmed
        /// redundancy, the master is added only if its first connector carries the redundancy
        /// parameter, whatever its value. A device that is not found is never added.
        /// </summary>
        public static void AddToRedundantProfibusMasterList(IProject project, Guid profibusMasterGuid, bool isRedundancyConfirmed = false)
        {
            if (!RedundantProfibusMasterGuids.Contains(profibusMasterGuid))
            {
                if (!isRedundancyConfirmed)
                {
                    IDeviceObject profibusMasterDevice = CoDeSysDeviceHelper.GetDevice(project.Handle, profibusMasterGuid);
                    if (profibusMasterDevice != null && ParameterHelper.GetConnectorParameter(ProfibusMasterRedundancyParamId, profibusMasterDevice.Connectors[0]) != null)
                    {
                        isRedundancyConfirmed = true;
                    }
                }

                if (isRedundancyConfirmed)
                {
                    RedundantProfibusMasterGuids.Add(profibusMasterGuid);
                }
            }
        }

        /// <summary>
        /// Calls UpdateNX5001 once for each master collected by the create, update, move and
        /// redundancy methods.
        /// </summary>
        public static void RunProfibusRedundancyRoutines(IProject project)
        {
            foreach (Guid profibusMasterGuid in RedundantProfibusMasterGuids)
            {
                AP.Deps.ProfibusRedundancy.UpdateNX5001(project.Handle, profibusMasterGuid);
            }
        }

        /// <summary>
        /// Profiles are compared ignoring case. Only when they differ are the three update steps
        /// run, in this order: project info, machine profile, then CPU.
        /// </summary>
        public static void UpdateProjectProfile(IProject project, string newProfile)
        {
            string currentProfile = Evsatro.Devices.ProjectUpdate.ProjectUpdate.GetCurrentProfile(project.Handle);
            if (!newProfile.Equals(currentProfile, StringComparison.OrdinalIgnoreCase))
            {
                Evsatro.Devices.ProjectUpdate.ProjectUpdate.UpdateProjectInfoObject(project.Handle, newProfile);
                Evsatro.Devices.ProjectUpdate.ProjectUpdate.UpdateMachineProfile(project.Handle);
                Evsatro.Devices.ProjectUpdate.ProjectUpdate.UpdateCpuForNewProfile(project.Handle, newProfile);
            }
        }

        /// <summary>
        /// Writes the slave address and the rack byte into the remote's bus connector parameters
        /// through the Editor. Saving is left to the caller. If the bus connector is missing,
        /// nothing is written.
        /// </summary>
        private static void SetProfibusRemoteParameters(IDeviceObject profibusRemoteDevice, RemoteIntegration remote, Editor profibusRemoteEditor)
        {
            IConnector profibusBusConnector = ParameterHelper.GetConnector(profibusRemoteDevice, ProfibusBusConnectorId);
            if (profibusBusConnector != null)
            {
                IParameter slaveAdressParam = ParameterHelper.GetConnectorParameter(ProfibusSlaveAddressParamId, profibusBusConnector);
                // The address is written with invariant culture, so it is always plain digits.
                ParameterHelper.SetParameter(remote.SlaveAddress.ToString(CultureInfo.InvariantCulture), profibusRemoteEditor, slaveAdressParam);

                IParameter profibusSlaveCommonParameters = ParameterHelper.GetConnectorParameter(ProfibusSlaveCommonParametersParamId, profibusBusConnector);
                // The user parameter string under userPrmData/userParameter is converted to bytes.
                byte[] commonParameters = ParameterHelper.ConvertStringParamToByteArray(profibusSlaveCommonParameters.SubElements[UserPrmDataElement].SubElements[UserParameterElement].Value);
                // For example, with 8 bytes and NextoRack 2, byte 6 becomes 2 and the other bytes
                // are written back unchanged. Data of any other length is left as it was.
                if (commonParameters.Length == UserParameterLength)
                {
                    commonParameters[NextoRackByteIndex] = remote.NextoRack;
                    ParameterHelper.SetParameter(ParameterHelper.ConvertByteArrayToStringParam(commonParameters), profibusRemoteEditor, profibusSlaveCommonParameters, UserPrmDataElement, UserParameterElement);
                }
            }
        }

        /// <summary>
        /// Sets the IO data definition of a Profibus module, through the Editor, only when
        /// PontoModuleBase is non-empty and the parameter exists on the module connector. Saving is
        /// left to the caller.
        /// </summary>
        private static void SetProfibusModuleParameters(IDeviceObject profibusModuleDevice, ModuleOfRemoteIntegration moduleOfRemote, Editor profibusModuleEditor)
        {
            if (!string.IsNullOrEmpty(moduleOfRemote.PontoModuleBase))
            {
                var ioDataDefinitionParam = ParameterHelper.GetParameter(ProfibusIoDataDefinitionParamId, profibusModuleDevice.MetaObject.Object as IDeviceObject, ProfibusModuleConnectorId);
                if (ioDataDefinitionParam != null)
                {
                    ParameterHelper.SetParameter(moduleOfRemote.PontoModuleBase, profibusModuleEditor, ioDataDefinitionParam);
                }
            }
        }

        /// <summary>
        /// Does nothing unless the active view is a DiagramEditorWrapper and every input is
        /// present. In that case the caller's refetch returns the old rack again.
        /// </summary>
        private static void UpdateRack(CpuDataBase cpu, RackDataBase oldRackData, RackBase newRackTemplate)
        {
            DiagramEditorWrapper wrapper = AP.Frame?.ActiveView as DiagramEditorWrapper;

            RackBase oldRackView = DeviceBuilder.FindDevice(oldRackData) as RackBase;
            if (wrapper != null && cpu != null && cpu.Configuration != null && oldRackView != null && newRackTemplate != null)
            {
                // The old position is captured before removal so the new rack takes the same spot
                // on the diagram.
                PointF oldRackPosition = oldRackView.Shape.Location;
                cpu.Configuration.RemoveDevice(oldRackData);
                wrapper.RemoveRack(oldRackView);

                // The new rack gets a fresh guid. Its data is added to the CPU configuration only
                // when the view built any.
                RackBase newRackView = DeviceBuilder.CreateDeviceFromDeviceBase(newRackTemplate, Guid.NewGuid(), wrapper.Configuration) as RackBase;
                newRackView.Shape.Location = oldRackPosition;
                wrapper.Document.ActiveLayer.AddChild(newRackView.GetShape());

                if (newRackView.Data != null)
                {
                    cpu.Configuration.AddDevice(newRackView.Data);
                }

                wrapper.UpdateRedundancyPanelPosition(newRackView);

                // The wrapper is saved last, after the rack swap and the redundancy panel move.
                wrapper.Save(true);
            }
        }

        /// <summary>
        /// Renames the module data, places it at module.RackSlot spanning the view's slot count,
        /// saves the rack, re-enables the device and updates its EtherCAT address. The device
        /// editor is saved even when no view is found.
        /// </summary>
        private static void UpdateModule(IProject project, CpuDataBase cpu, RackDataBase rack, DeviceIntegration module)
        {
            IDeviceObject moduleDevice = CoDeSysDeviceHelper.GetDevice(project.Handle, module.IntegrationGuid);
            Editor deviceEditor = new Editor(moduleDevice.MetaObject);
            ModuleDataBase moduleData = cpu.Configuration.GetDevice(module.IntegrationGuid) as ModuleDataBase;
            if (deviceEditor != null && moduleData != null)
            {
                moduleData.DeviceName = module.Name;
                ShapeControllers.DevicesBase.ModuleBase moduleView = DeviceBuilder.FindDevice(moduleData) as ShapeControllers.DevicesBase.ModuleBase;
                if (moduleView != null)
                {
                    rack.AddDevice(moduleData, module.RackSlot, (int)moduleView.Slots);
                    rack.Save();
                    DiagramEditorWrapper.SetDisabledDevice(project.Handle, moduleDevice.MetaObject.ObjectGuid, false);
                    moduleData.UpdateEthercatAddressAndSave();
                }

                deviceEditor.Save(true);
            }
        }

        /// <summary>
        /// Creates a module from the newest device description for its identification id and
        /// attaches it under the CPU. If no description is found, nothing is created.
        /// </summary>
        private static void CreateModule(IProject project, CpuDataBase cpu, RackDataBase rack, DeviceIntegration module)
        {
            IDeviceDescription moduleDeviceDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription(module.DeviceIdentificationId, null);
            if (moduleDeviceDescription != null)
            {
                WizardModule wizardModule = new WizardModule(moduleDeviceDescription, module.RackSlot);
                wizardModule.DeviceName = module.Name;
                // The empty guid and -1 are passed as given to the helper.
                IDeviceObject moduleObject = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(project.Handle, cpu.MetaObject.ObjectGuid, wizardModule.DeviceDescription.DeviceIdentification, wizardModule.DeviceName, Guid.Empty, null, -1);
                ModuleDataBase moduleData = cpu.Configuration.GetDevice(moduleObject.MetaObject.ObjectGuid) as ModuleDataBase;
                if (moduleData != null)
                {
                    ShapeControllers.DevicesBase.ModuleBase moduleView = DeviceBuilder.FindDevice(moduleData) as ShapeControllers.DevicesBase.ModuleBase;
                    // Uses the slot from the WizardModule, which was built from module.RackSlot.
                    rack.AddDevice(moduleData, wizardModule.Slot, (int)moduleView.Slots);
                    DiagramEditorWrapper.SetDisabledDevice(project.Handle, moduleData.DeviceObject.MetaObject.ObjectGuid, false);
                    moduleData.UpdateEthercatAddressAndSave();
                }
            }
        }

        /// <summary>
        /// Adds a module under a remote through the add-device command. The arguments are strings
        /// in a fixed order: project handle, parent remote guid, index, device type, id, version,
        /// module id, name.
        /// </summary>
        private static void CreateProfibusModule(IProject project, IDeviceObject profibusRemoteDevice, IDeviceDescription profibusRemoteDevdesc, ModuleOfRemoteIntegration moduleOfRemote, int index = -1)
        {
            string[] cmdParamModuleProfibus =
            {
                project.Handle + string.Empty,
                profibusRemoteDevice.MetaObject.ObjectGuid.ToString(),
                index.ToString(CultureInfo.InvariantCulture),
                ((int)profibusRemoteDevdesc.DeviceIdentification.Type).ToString(CultureInfo.InvariantCulture),
                profibusRemoteDevdesc.DeviceIdentification.Id,
                profibusRemoteDevdesc.DeviceIdentification.Version,
                moduleOfRemote.ModuleId,
                moduleOfRemote.Name
            };
            AP.CommandManager.ExecuteCommand(CodeBase.Guids.CommandGuids.AddDeviceCommandGuid, cmdParamModuleProfibus);

            // The new module is found by name, so its name has to identify a single device in the
            // project.
            IDeviceObject profibusModule = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, moduleOfRemote.Name);
            Editor deviceEditor = new Editor(profibusModule.MetaObject);
            if (deviceEditor != null)
            {
                SetProfibusModuleParameters(profibusModule, moduleOfRemote, deviceEditor);
                deviceEditor.Save(true);
            }
        }

        /// <summary>
        /// Parameters are saved first, then the object is renamed to the integration name.
        /// </summary>
        private static void UpdateProfibusModule(IProject project, ModuleOfRemoteIntegration moduleOfRemote)
        {
            IDeviceObject profibusModule = CoDeSysDeviceHelper.GetDevice(project.Handle, moduleOfRemote.IntegrationGuid);
            Editor deviceEditor = new Editor(profibusModule.MetaObject);
            if (deviceEditor != null)
            {
                SetProfibusModuleParameters(profibusModule, moduleOfRemote, deviceEditor);
                deviceEditor.Save(true);
                AP.ObjectManager.RenameObject(project.Handle, moduleOfRemote.IntegrationGuid, moduleOfRemote.Name);
            }
        }

        /// <summary>
        /// The master is found by name, not by guid. The remote is added under it at index and
        /// found again by name after the command runs.
        /// </summary>
        private static void CreateProfibusRemote(IProject project, RemoteIntegration remote, List<ModuleOfRemoteIntegration> modulesOfRemote, int index = -1)
        {
            IDeviceObject profibusMaster = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, remote.MasterName);
            IDeviceDescription profibusRemoteDevdesc = CodeBase.DeviceHelper.GetNewestDeviceDescription(remote.DeviceIdentificationId, null);
            string[] cmdParamProfibusRemote =
            {
                project.Handle + string.Empty,
                profibusMaster.MetaObject.ObjectGuid.ToString(),
                index.ToString(CultureInfo.InvariantCulture),
                ((int)profibusRemoteDevdesc.DeviceIdentification.Type).ToString(CultureInfo.InvariantCulture),
                profibusRemoteDevdesc.DeviceIdentification.Id,
                profibusRemoteDevdesc.DeviceIdentification.Version,
                remote.Name
            };
            AP.CommandManager.ExecuteCommand(CodeBase.Guids.CommandGuids.AddDeviceCommandGuid, cmdParamProfibusRemote);

            IDeviceObject profibusRemoteDevice = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, remote.Name);
            Editor profibusRemoteEditor = new Editor(profibusRemoteDevice.MetaObject);
            // Parameters and modules are applied only if the new device reports a Profibus slave
            // category. Modules are then appended in list order, each with index -1.
            if (profibusRemoteEditor != null && ProfibusHelper.IsProfibusSlave(profibusRemoteDevice.DeviceInfo.Categories))
            {
                SetProfibusRemoteParameters(profibusRemoteDevice, remote, profibusRemoteEditor);
                profibusRemoteEditor.Save(true);

                foreach (ModuleOfRemoteIntegration moduleOfRemote in modulesOfRemote)
                {
                    CreateProfibusModule(project, profibusRemoteDevice, profibusRemoteDevdesc, moduleOfRemote);
                }
            }

            // The master is recorded for redundancy processing even when the device is not a
            // slave.
            AddToRedundantProfibusMasterList(project, profibusMaster.MetaObject.ObjectGuid);
        }

        /// <summary>
        /// Remote parameters and the name are updated only when the remote is flagged Modified.
        /// Modules are handled by their position in modulesOfRemote. The master is queued for
        /// redundancy processing only if something changed.
        /// </summary>
        private static void UpdateProfibusRemote(IProject project, RemoteIntegration remote, List<ModuleOfRemoteIntegration> modulesOfRemote)
        {
            bool profibusMasterModified = false;
            IDeviceObject profibusMasterDevice = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, remote.MasterName);
            IDeviceObject profibusRemoteDevice = CoDeSysDeviceHelper.GetDevice(project.Handle, remote.IntegrationGuid);

            if (remote.Modified)
            {
                Editor profibusRemoteEditor = new Editor(profibusRemoteDevice.MetaObject);
                if (profibusRemoteEditor != null && ProfibusHelper.IsProfibusSlave(profibusRemoteDevice.DeviceInfo.Categories))
                {
                    SetProfibusRemoteParameters(profibusRemoteDevice, remote, profibusRemoteEditor);
                    profibusRemoteEditor.Save(true);
                    AP.ObjectManager.RenameObject(project.Handle, remote.IntegrationGuid, remote.Name);
                }

                profibusMasterModified = true;
            }

            IDeviceDescription profibusModuleDevdesc = null;
            int index = 0;
            foreach (ModuleOfRemoteIntegration moduleOfRemote in modulesOfRemote)
            {
                // Missing modules are created at their list position, and existing modules are
                // updated only when flagged Modified. Unmodified existing modules are not touched.
                if (moduleOfRemote.IntegrationGuid == Guid.Empty ||
                    !(AP.ObjectManager.ExistsObject(project.Handle, moduleOfRemote.IntegrationGuid)))
                {
                    // The remote's device description is loaded once, on the first new module, and
                    // reused for the rest.
                    profibusModuleDevdesc = profibusModuleDevdesc ?? CodeBase.DeviceHelper.GetNewestDeviceDescription(remote.DeviceIdentificationId, null);
                    CreateProfibusModule(project, profibusRemoteDevice, profibusModuleDevdesc, moduleOfRemote, index);
                    profibusMasterModified = true;
                }
                else if (AP.ObjectManager.ExistsObject(project.Handle, moduleOfRemote.IntegrationGuid) && moduleOfRemote.Modified)
                {
                    UpdateProfibusModule(project, moduleOfRemote);
                    profibusMasterModified = true;
                }

                index++;
            }

            if (profibusMasterModified)
            {
                AddToRedundantProfibusMasterList(project, profibusMasterDevice.MetaObject.ObjectGuid);
            }
        }

        /// <summary>
        /// Registers each guid as a non-redundant area on a modifiable copy of the redundancy
        /// object, skipping guids already registered, then writes the copy back. If there is no
        /// redundancy object, nothing happens.
        /// </summary>
        private static void UpdateRedundancyObjectAreas(IProject project, List<Guid> nonRedundantObjectGuids)
        {
            var redundancyObject = ObjectMgrHelper.Get3SRedundancyObject(project.Handle);
            if (redundancyObject != null)
            {
                var redundancyObjectToModify = ObjectMgrHelper.GetObjectToModify(redundancyObject.MetaObject) as IRedundancyObject;
                if (redundancyObjectToModify != null)
                {
                    IEnumerable<Guid> nonRedundantObjects = redundancyObjectToModify.NonRedundantAreas.Select(objectNonRed => objectNonRed.ObjectGuid);

                    foreach (Guid objectGuid in nonRedundantObjectGuids)
                    {
                        if (!nonRedundantObjects.Contains(objectGuid))
                        {
                            redundancyObjectToModify.RegisterNonRedundantArea(objectGuid);
                        }
                    }

                    AP.ObjectManager.SetObject(redundancyObjectToModify.MetaObject, true, null);
                }
            }
        }

        /// <summary>
        /// For an existing GVL, protection is suspended while its content is replaced and its
        /// folder fixed, then resumed. For a new GVL, the folder is found or created, the GVL is
        /// created, and it is marked with a full modification property. A protection rule matching
        /// this GVL's name is then registered. Either way, the GVL's guid is returned.
        /// </summary>
        private static Guid UpdateGvl(IProject project, GvlIntegration gvl, List<string> requiredFolders)
        {
            Guid gvlGuid = Guid.Empty;

            if (GvlHelper.ExistsGvl(project.Handle, gvl.Name))
            {
                gvlGuid = GvlHelper.GetGvl(project.Handle, gvl.Name).MetaObject.ObjectGuid;
                AP.Deps.PreventObjectModification.Suspend(gvlGuid);
                GvlHelper.UpdateGvlContent(project.Handle, gvlGuid, gvl.VarDeclarationContent);

                if (!GvlHelper.IsGvlInCorrectFolder(project.Handle, gvl.Name, gvl.Folder))
                {
                    string currentParentFolderName = GvlHelper.GetGvlFolderName(project.Handle, gvl.Name);
                    FixObjectFolder(project, gvl, gvlGuid, currentParentFolderName, requiredFolders);
                }

                AP.Deps.PreventObjectModification.Resume(gvlGuid);
            }
            else
            {
                var parentFolderNode = (FolderHelper.ExistsFolder(project.Handle, gvl.Folder) ? FolderHelper.FindFolder(project.Handle, gvl.Folder) : FolderHelper.CreateFolder(project.Handle, project.ActiveApplication, gvl.Folder));
                GvlHelper.CreateGvl(gvl.Name, gvl.VarDeclarationContent, parentFolderNode);
                // The property is added on a modifiable copy and saved, so it is stored with the
                // object.
                var gvlMetaObjectToModify = GvlHelper.GetGvl(project.Handle, gvl.Name).MetaObject.GetModifyCopy();
                gvlGuid = gvlMetaObjectToModify.ObjectGuid;
                var gvlObject = gvlMetaObjectToModify.Object as _3S.ElreVia.GVLObject.IGVLObject;
                gvlObject.MetaObject.AddProperty(AP.Deps.PreventObjectModification.CreateModificationProperty(Protocols.PreventModification.ModificationOption.All));
                gvlObject.MetaObject.Save(true, null);
                // The lambda keeps gvl.Name. The rule applies to GVL objects with that name,
                // matched ignoring case.
                AP.Deps.PreventObjectModification.Add(typeof(_3S.ElreVia.GVLObject.IGVLObject), Protocols.PreventModification.ModificationOption.All, (IMetaObjectStub meta) =>
                {
                    return IsIntegrationObject<_3S.ElreVia.GVLObject.IGVLObject>(meta, gvl.Name);
                });
            }

            return gvlGuid;
        }

        /// <summary>
        /// Same flow as UpdateGvl for POUs. Both the declaration and the code body are replaced or
        /// created, and a new POU gets a fresh guid.
        /// </summary>
        private static Guid UpdatePou(IProject project, PouIntegration pou, List<string> requiredFolders)
        {
            Guid pouGuid = Guid.Empty;

            if (PouHelper.ExistsPou(project.Handle, pou.Name))
            {
                pouGuid = PouHelper.GetPou(project.Handle, pou.Name).MetaObject.ObjectGuid;
                AP.Deps.PreventObjectModification.Suspend(pouGuid);
                PouHelper.UpdatePouST(project.Handle, pouGuid, pou.VarDeclarationContent, pou.CodeContent);

                if (!PouHelper.IsPouInCorrectFolder(project.Handle, pou.Name, pou.Folder))
                {
                    string currentParentFolderName = PouHelper.GetPouFolderName(project.Handle, pou.Name);
                    FixObjectFolder(project, pou, pouGuid, currentParentFolderName, requiredFolders);
                }

                AP.Deps.PreventObjectModification.Resume(pouGuid);
            }
            else
            {
                var parentFolderNode = (FolderHelper.ExistsFolder(project.Handle, pou.Folder) ? FolderHelper.FindFolder(project.Handle, pou.Folder) : FolderHelper.CreateFolder(project.Handle, project.ActiveApplication, pou.Folder));
                PouHelper.CreatePou(parentFolderNode, Guid.NewGuid(), pou.Name, pou.VarDeclarationContent, pou.CodeContent);
                var pouMetaObjectToModify = PouHelper.GetPou(project.Handle, pou.Name).MetaObject.GetModifyCopy();
                pouGuid = pouMetaObjectToModify.ObjectGuid;
                var pouObject = pouMetaObjectToModify.Object as _3S.ElreVia.POUObject.IPOUObject;
                pouObject.MetaObject.AddProperty(AP.Deps.PreventObjectModification.CreateModificationProperty(Protocols.PreventModification.ModificationOption.All));
                pouObject.MetaObject.Save(true, null);
                AP.Deps.PreventObjectModification.Add(typeof(_3S.ElreVia.POUObject.IPOUObject), Protocols.PreventModification.ModificationOption.All, (IMetaObjectStub meta) =>
                {
                    return IsIntegrationObject<_3S.ElreVia.POUObject.IPOUObject>(meta, pou.Name);
                });
            }

            return pouGuid;
        }

        /// <summary>
        /// When the target folder exists, or the current folder is still required, the object is
        /// moved into the target folder, which is created if missing. The old folder is then
        /// deleted if it is left empty. Otherwise the current folder is renamed to the target name.
        /// For example, an object in "A" that should be in "B", with "B" absent and "A" not
        /// required, ends up with "A" renamed to "B", and any other objects in it move along.
        /// </summary>
        private static void FixObjectFolder(IProject project, IECCodeObjectIntegration codeObjectIntegration, Guid objectGuid, string currentFolderName, List<string> requiredFolders)
        {
            bool isCurrentParentFolderRequired = requiredFolders.Contains(currentFolderName);
            bool projectContainsNewFolder = FolderHelper.ExistsFolder(project.Handle, codeObjectIntegration.Folder);

            if (projectContainsNewFolder || isCurrentParentFolderRequired)
            {
                IPSNode newParentFolderNode = projectContainsNewFolder ? FolderHelper.FindFolder(project.Handle, codeObjectIntegration.Folder) : FolderHelper.CreateFolder(project.Handle, project.ActiveApplication, codeObjectIntegration.Folder);
                FolderHelper.MoveObjectToFolder(project.Handle, objectGuid, newParentFolderNode);

                IPSNode currentParentFolderNode = FolderHelper.FindFolder(project.Handle, currentFolderName);
                if (!currentParentFolderNode.GetNodes().Any())
                {
                    AP.ObjectManager.RemoveObject(project.Handle, currentParentFolderNode.ObjectGuid);
                }
            }
            else if (!isCurrentParentFolderRequired)
            {
                IFolderObject currentParentFolder = FolderHelper.GetFolder(project.Handle, currentFolderName);
                FolderHelper.UpdateFolderName(project.Handle, currentParentFolder.MetaObject.ObjectGuid, codeObjectIntegration.Folder);
            }
        }

        /// <summary>
        /// True when the object's type can be assigned to T and its name matches one of the given
        /// names, ignoring case.
        /// </summary>
        private static bool IsIntegrationObject<T>(IMetaObjectStub metaObjectStub, params string[] objectsNames)
        {
            var containsObject = objectsNames.Contains(metaObjectStub.Name, StringComparer.OrdinalIgnoreCase);
            return typeof(T).IsAssignableFrom(metaObjectStub.ObjectType) && containsObject;
        }

        /// <summary>
        /// Writes network settings into a modifiable copy of the connector and commits it with
        /// SetObject at the end. Address strings are written only when IsValidIP accepts them. Any
        /// exception becomes a single error message, and changes made before it are not committed.
        /// </summary>
        public static void SaveNetParameters(ProjectIntegration integrationInfo, NetworkIntegration network, IExplicitConnector explicitConnector)
        {
            try
            {
                IExplicitConnector iConnector = AP.ObjectManager.GetObjectToModify(explicitConnector.MetaObject).Object as IExplicitConnector;
                //Ip address param:
                IParameter6 ipAddressParam = ParameterHelper.GetConnectorParameter(NetIpAddressParamId, iConnector);
                //Subnet mask param:
                IParameter6 subnetMaskParam = ParameterHelper.GetConnectorParameter(NetSubnetMaskParamId, iConnector);
                //Gateway IP address: 
                IParameter6 gatewayAddressParam = ParameterHelper.GetConnectorParameter(NetGatewayAddressParamId, iConnector);
                //Second network:
                IParameter6 secondNetworkIpAddressParam = ParameterHelper.GetConnectorParameter(NetSecondNetworkIpAddressParamId, iConnector);
                IParameter6 nonActivePlcB = ParameterHelper.GetConnectorParameter(NetNonActivePlcBIpAddressParamId, iConnector);

                // IP address handling:
                IParameter6 ipAssignParameter = ParameterHelper.GetConnectorParameter(NetNetworkConfigurationSourceParamId, iConnector);
                IParameter6 deviceAddressParam = ParameterHelper.GetConnectorParameter(NetDeviceAddressParamId, iConnector);

                IParameter6 isResetSetToFalse = ParameterHelper.GetConnectorParameter(NetIsResetSetFalseParamId, iConnector);
                IParameter6 obtainIpAutomaticallyParam = ParameterHelper.GetConnectorParameter(NetObtainIpAddressAutomaticallyParamId, iConnector);

                string ip = ParameterHelper.FromIPAddress(network.IPAddress);
                string mask = ParameterHelper.FromIPAddress(network.SubnetworkMask);
                string gateway = ParameterHelper.FromIPAddress(network.GatewayAddress);

                if (obtainIpAutomaticallyParam != null)
                {
                    obtainIpAutomaticallyParam.Value = network.ObtainIpAddressAutomatically.ToString(CultureInfo.InvariantCulture);
                }

                if (NetworkHelper.IsValidIP(ip))
                {
                    ipAddressParam.Value = ip;
                }
                if (NetworkHelper.IsValidIP(mask))
                {
                    subnetMaskParam.Value = mask;
                }
                if (NetworkHelper.IsValidIP(gateway))
                {
                    gatewayAddressParam.Value = gateway;
                }

                //Second network if exsist (half cluster):
                if (secondNetworkIpAddressParam != null && integrationInfo.IsHalfCluster)
                {
                    string nonActivePlcAIp = ParameterHelper.FromIPAddress(network.NonActivePlcAIPAddress);
                    string nonActivePlcBIp = ParameterHelper.FromIPAddress(network.NonActivePlcBIPAddress);
                    string activePlcBIp = ParameterHelper.FromIPAddress(network.ActivePlcBIPAddress);
                    if (NetworkHelper.IsValidIP(nonActivePlcAIp))
                    {
                        // May be overwritten below when the IP method is "0".
                        secondNetworkIpAddressParam.Value = nonActivePlcAIp;
                    }
                    if (NetworkHelper.IsValidIP(nonActivePlcBIp))
                    {
                        nonActivePlcB.Value = nonActivePlcBIp;
                    }

                    if (ipAssignParameter != null && integrationInfo.IsHalfCluster)
                    {
                        // IpMethod is a string compared with "0" to "4". With "0", the second
                        // network gets the main IP, and the device address and non-active PLC B
                        // both get the active PLC B address. With "1", the device address gets the
                        // main IP and non-active PLC B gets the non-active PLC A address. With "2"
                        // or "4", the device address gets the main IP. With "3", it gets the
                        // active PLC B address. Any other value sets only the method itself.
                        ipAssignParameter.Value = network.IpMethod;

                        if (network.IpMethod == 0.ToString(CultureInfo.InvariantCulture))
                        {
                            if (NetworkHelper.IsValidIP(ip))
                            {
                                secondNetworkIpAddressParam.Value = ip;
                            }
                            if (NetworkHelper.IsValidIP(activePlcBIp))
                            {
                                deviceAddressParam.Value = activePlcBIp;
                                nonActivePlcB.Value = activePlcBIp;
                            }
                        }
                        else if (network.IpMethod == 1.ToString(CultureInfo.InvariantCulture))
                        {
                            if (NetworkHelper.IsValidIP(ip))
                            {
                                deviceAddressParam.Value = ip;
                            }
                            if (NetworkHelper.IsValidIP(nonActivePlcAIp))
                            {
                                nonActivePlcB.Value = nonActivePlcAIp;
                            }
                        }
                        else if (network.IpMethod == 2.ToString(CultureInfo.InvariantCulture) || network.IpMethod == 4.ToString(CultureInfo.InvariantCulture))
                        {
                            if (NetworkHelper.IsValidIP(ip))
                            {
                                deviceAddressParam.Value = ip;
                            }
                        }
                        else if (network.IpMethod == 3.ToString(CultureInfo.InvariantCulture))
                        {
                            if (NetworkHelper.IsValidIP(activePlcBIp))
                            {
                                deviceAddressParam.Value = activePlcBIp;
                            }
                        }
                    }
                }

                if (isResetSetToFalse != null)
                {
                    // true.ToString gives "True", and upper-casing stores "TRUE".
                    isResetSetToFalse.Value = true.ToString(CultureInfo.InvariantCulture).ToUpperInvariant();
                }

                AP.ObjectManager.SetObject(iConnector.MetaObject, true, null);
            }
            catch (Exception)
            {
                AP.Deps.Engine.MessageService.Error("Error while saving NET parameters.");
            }
        }

        /// <summary>
        /// Runs only when the file exists and the JSON is non-empty. Items whose IntegrationGuid is
        /// empty or no longer exists in the project are matched to a device by Name and get its
        /// guid. The whole array, unchanged items included, is written back to the file.
        /// </summary>
        public static void GenerateReturnDevices(IProject project, string integrationFilePath, string jsonArray, Dictionary<string, Guid> cacheGuids)
        {
            if (File.Exists(integrationFilePath) && !string.IsNullOrEmpty(jsonArray))
            {
                JArray jsonDevices = JArray.Parse(jsonArray);

                foreach (JToken item in jsonDevices)
                {
                    JObject objectItem = (JObject)item;

                    // Each item needs an IntegrationGuid value that converts to a Guid, or the
                    // cast throws.
                    if ((Guid)objectItem["IntegrationGuid"] == Guid.Empty || !AP.ObjectManager.ExistsObject(project.Handle, (Guid)objectItem["IntegrationGuid"]))
                    {
                        string deviceName = (string)objectItem["Name"];

                        IDeviceObject deviceObject = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, deviceName);
                        if (deviceObject != null)
                        {
                            objectItem["IntegrationGuid"] = deviceObject.MetaObject.ObjectGuid;
                            // The resolved name is cached for GenerateReturnNets. Dictionary.Add
                            // throws if the name is already in the cache.
                            cacheGuids.Add(deviceName, deviceObject.MetaObject.ObjectGuid);
                        }
                    }
                }

                File.WriteAllText(integrationFilePath, jsonDevices.ToString());
            }
        }

        /// <summary>
        /// Unlike GenerateReturnDevices, only items with an empty IntegrationGuid are resolved, and
        /// stale guids are kept. Devices are matched by DeviceName, and the rewritten array
        /// replaces the nets file.
        /// </summary>
        public static void GenerateReturnNets(IProject project, ProjectIntegration integrationInfo, string netsJsonArray, Dictionary<string, Guid> cacheGuids)
        {
            //Get nets devices
            if (File.Exists(integrationInfo.NetsFilePath) && !string.IsNullOrEmpty(netsJsonArray))
            {
                JArray jsonNets = JArray.Parse(netsJsonArray);

                foreach (JToken item in jsonNets)
                {
                    JObject objectItem = (JObject)item;

                    if ((Guid)objectItem["IntegrationGuid"] == Guid.Empty)
                    {
                        var devName = (string)objectItem["DeviceName"];
                        // Names already resolved, for example by GenerateReturnDevices, are served
                        // from the cache without another project lookup.
                        if (cacheGuids.ContainsKey(devName))
                        {
                            objectItem["IntegrationGuid"] = cacheGuids[devName];
                        }
                        else
                        {
                            IDeviceObject deviceObject = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, devName);
                            if (deviceObject != null)
                            {
                                objectItem["IntegrationGuid"] = deviceObject.MetaObject.ObjectGuid;
                                cacheGuids.Add(devName, deviceObject.MetaObject.ObjectGuid);
                            }
                        }
                    }

                }

                File.WriteAllText(integrationInfo.NetsFilePath, jsonNets.ToString());
            }
        }
    }
}
