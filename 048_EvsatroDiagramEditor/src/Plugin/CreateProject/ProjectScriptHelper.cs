/*
 * Applies integration data to an open project: it creates, updates, moves and removes rack
 * modules, PROFIBUS remotes and their modules, GVLs and POUs, writes Ethernet connector
 * parameters, and writes resolved object guids back into the integration JSON files. Most
 * list-driven methods decide per entry whether to create or update by checking whether its
 * IntegrationGuid is empty or no longer exists in the project. Two static collections carry state
 * between calls. One is the list of PROFIBUS masters whose redundancy must be re-evaluated; it is
 * filled while remotes are created, updated, moved or set redundant, and
 * RunProfibusRedundancyRoutines works through it. The other is the set of GVL and POU guids using
 * direct addressing; ObjectsToSuspend caches it and stores it in the project, so
 * SuspendPreventModification and ResumePreventModification act on what UpdateGvlsAndPous recorded.
 */
using AP;
using CodeBase;
using CodeBase.Base;
using CodeBase.Customization.Oem;
using CodeBase.DeviceEditor;
using CodeBase.Extensions;
using CodeBase.Guids;
using CodeBase.Helper;
using IntegrationTools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Protocols.PreventModification;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceEditor;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.Wizard;
using Evsatro.Redundancy;
using Evsatro.Utilities;
using Nevron.GraphicsCore;
using Evsatro.Devices.Constants;
using EvsatroEthernetManager.Enum;
using Nevron.Diagram;
using _3S.ElreVia.Core;
using _3S.ElreVia.Redundancy;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.POUObject;
using System.Globalization;
using System.Net;

namespace Evsatro.DiagramEditor.Plugin.CreateProject
{
    /// <summary>
    /// All members are static, so the master list and the suspension cache below live for the whole
    /// process and are shared by every integration run in it.
    /// </summary>
    public static class ProjectScriptHelper
    {
        // Applications made on PLC Logic profiles (IEC 1-3) may enable objects using Direct Adressing,
        // so GVLs and POUs using it must be suspended.
        // Checking every object each time the Integration file creates or modifies it would slow the integration,
        // so the guid of any object using the Direct Adressing pattern is stored for suspending later.
        // Direct Adressing pattern finds an expression of type "AT %IX6"
        private const string DirectAddresingRegexPattern = @" (AT|at) {1,}%[IQM][XDBWL]\d{1,}(\.\d{1})?";
        // Optional Profibus Redundancy
        private static readonly List<Guid> RedundantProfibusMasterGuids = new List<Guid>();

        // This class stores all objects requiring suspension + provides suspendition service
        // It saves and loads data in/from project
        private static class ObjectsToSuspend
        {
            /// <summary>
            /// Cache that backs All. It is loaded from the project only while empty; Add goes
            /// through All, so the stored list is loaded before the first guid is added.
            /// </summary>
            private static List<Guid> objectsToSuspend = new List<Guid>();
            /// <summary>
            /// Key of the auxiliary file entry that SaveToProject writes the guid list to as JSON
            /// and LoadFromProject reads it back from; both must use this same key for the list to
            /// survive a reload.
            /// </summary>
            private const string ObjectsToSuspendFileName = "ObjectsToSuspend_061f9c95";
            /// <summary>
            /// Returns the cached list and reads the primary project's entry only while the cache
            /// is empty. Once the cache holds any guid, later reads return it without touching the
            /// project. An empty or missing entry leaves the empty list in place, so the next read
            /// tries the project again.
            /// </summary>
            public static List<Guid> All
            {
                get
                {
                    if (!objectsToSuspend.Any())
                    {
                        string guidsString = LoadFromProject();
                        if (!String.IsNullOrEmpty(guidsString))
                            objectsToSuspend = JsonConvert.DeserializeObject<List<Guid>>(guidsString);
                    }
                    return objectsToSuspend;
                }
            }
            /// <summary>
            /// Goes through All so a stored list is loaded before the first addition. Adding the
            /// same guid twice keeps one entry. The guid lands in the cached instance, so later
            /// reads see it before any save.
            /// </summary>
            public static void Add(Guid guid)
            {
                var all = All;
                if (!all.Contains(guid))
                    all.Add(guid);
            }
            /// <summary>
            /// Serializes the whole cached list as a JSON array of guids and stores it under the
            /// entry key of the given project; an empty list is stored as an empty array, which
            /// LoadFromProject later turns back into an empty list.
            /// </summary>
            public static void SaveToProject(IProject project)
            {
                string data = JsonConvert.SerializeObject(All);
                using (var stream = new MemoryStream())
                {
                    using (var stringWriter = new StreamWriter(stream))
                    {
                        stringWriter.Write(data);
                        stringWriter.Flush();
                        // The memory stream is rewound after the flush so the entry receives the
                        // JSON from its first byte.
                        stream.Seek(0, SeekOrigin.Begin);
                        SystemInstances.ObjectMgr.PutAuxiliaryFileEntry(project.Handle, ObjectsToSuspendFileName, stream);
                    }
                }
            }
            /// <summary>
            /// Reads from the engine's primary project rather than from a project passed in, and
            /// returns an empty string when there is no primary project or no stored entry.
            /// </summary>
            private static string LoadFromProject()
            {
                string result = string.Empty;
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                if (project != null && SystemInstances.ObjectMgr.ExistsAuxiliaryFileEntry(project.Handle, ObjectsToSuspendFileName))
                {
                    using (var stream = new StreamReader(new MemoryStream()))
                    {
                        SystemInstances.ObjectMgr.GetAuxiliaryFileEntry(project.Handle, ObjectsToSuspendFileName, stream.BaseStream);
                        // The entry is copied into the reader's underlying memory stream, which is
                        // then rewound so ReadToEnd returns the whole text.
                        stream.BaseStream.Seek(0, SeekOrigin.Begin);
                        result = stream.ReadToEnd();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Profiles of the current customer can be only those that are specified in the customer profiles.
        /// Validation fails if string is empty.
        /// </summary>
        /// <param name="profile">Profile from Architex or NextoDesigner</param>
        public static bool ValidateProfile(string profile)
        {
            bool found = false;
            if (!String.IsNullOrEmpty(profile))
            {
                // Each customer profile entry is matched on its key, or on its value when the key
                // is null or empty. The comparison is ordinal and case-sensitive: with an entry
                // whose key is empty and whose value is "Std", the input "Std" passes and "std"
                // fails.
                foreach (KeyValuePair<string, string> entry in Profiles.Profiles)
                {
                    string p = string.IsNullOrEmpty(entry.Key) ? entry.Value : entry.Key;
                    if (profile.Equals(p))
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Removes each listed object that exists in the project; guids not found are skipped
        /// without error. Each object is opened for reading just before it is removed.
        /// </summary>
        public static void RemoveDevices(IProject project, IEnumerable<Guid> devicesToRemove)
        {
            foreach (Guid guid in devicesToRemove)
            {
                if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, guid))
                {
                    SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, guid);
                    SystemInstances.ObjectMgr.RemoveObject(project.Handle, guid);
                }
            }
        }

        /// <summary>
        /// For each guid still in the project, the module is first taken off the rack data when the
        /// CPU configuration knows it as module data, and the project object is removed in either
        /// case. The rack is saved once after the loop, even when the list is empty.
        /// </summary>
        public static void RemoveModules(IProject project, CpuDataBase cpu, RackDataBase rack, IEnumerable<Guid> modulesToRemove)
        {
            foreach (Guid guid in modulesToRemove)
            {
                if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, guid))
                {
                    ModuleDataBase module = cpu.Configuration.GetDevice(guid) as ModuleDataBase;
                    if (module != null)
                    {
                        rack.RemoveDevice(module);
                    }
                    SystemInstances.ObjectMgr.RemoveObject(project.Handle, guid);
                }
            }
            rack.Save();
        }

        /// <summary>
        /// Places each listed remote under its master in the project tree, at a position equal to
        /// its order among that master's remotes. Each master whose remote had to move is queued
        /// for redundancy re-evaluation.
        /// </summary>
        public static void MoveProfibusRemotes(IProject project, IEnumerable<ArchitexToMasterTool.RemoteIntegration> profibusRemotes)
        {
            IProjectStructure projectStructure = SystemInstances.ObjectMgr.GetProjectStructure(project.Handle);

            if (projectStructure != null)
            {
                // Sorting by MasterName groups each master's remotes, which the running index
                // relies on. OrderBy is stable, so (M1,R1), (M2,R3), (M1,R2) becomes R1 at 0 and
                // R2 at 1 under M1, then R3 at 0 under M2.
                List<ArchitexToMasterTool.RemoteIntegration> orderedRemotes = profibusRemotes.OrderBy(remote => remote.MasterName).ToList();
                IPSNode masterNode = null;
                IDeviceObject profibusMaster = null;
                int profibusRemoteIndex = 0;

                foreach (ArchitexToMasterTool.RemoteIntegration profibusRemote in orderedRemotes)
                {
                    // The index resets to 0 whenever the master name differs from the previous
                    // entry's. The master device and node are reused while the name stays the
                    // same; otherwise the master is looked up by MasterIntegrationGuid when set,
                    // and by name when that guid is empty.
                    profibusRemoteIndex = masterNode != null && masterNode.GetName() == profibusRemote.MasterName ? profibusRemoteIndex : 0;
                    profibusMaster = profibusMaster != null && profibusMaster.MetaObject.Name == profibusRemote.MasterName ? profibusMaster :
                        (profibusRemote.MasterIntegrationGuid != Guid.Empty ? CoDeSysDeviceHelper.GetDevice(project.Handle, profibusRemote.MasterIntegrationGuid) :
                        CoDeSysDeviceHelper.GetDeviceByName(project.Handle, profibusRemote.MasterName));
                    masterNode = masterNode != null && masterNode.GetName() == profibusRemote.MasterName ? masterNode :
                        projectStructure.FindNode(profibusMaster.MetaObject.ObjectGuid, true);
                    // The remote itself is looked up by name; a remote that is not found is not
                    // moved.
                    IDeviceObject profibusRemoteDevice = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, profibusRemote.Name);

                    if (profibusRemoteDevice != null && profibusRemoteDevice.MetaObject != null)
                    {
                        IPSNode remoteNode = projectStructure.FindNode(profibusRemoteDevice.MetaObject.ObjectGuid, true);
                        // The parent check compares node names with invariant culture, not guids.
                        bool isParentSame = masterNode.GetName().Equals(remoteNode.ParentNode.GetName(), StringComparison.InvariantCulture);
                        // A remote is moved when it sits under another parent, or under the right
                        // parent at another index. A remote already in place is left alone and
                        // does not queue its master.
                        if (!isParentSame || (isParentSame && profibusRemoteIndex != remoteNode.Index))
                        {
                            remoteNode.Move(masterNode, profibusRemoteIndex);
                            AddToRedundantProfibusMasterList(project, profibusMaster.MetaObject.ObjectGuid);
                        }
                    }

                    // The index advances even when the remote device was not found, so later
                    // remotes of the same master keep the position given by the sorted list.
                    profibusRemoteIndex++;
                }
            }
        }

        /// <summary>
        /// Brings the rack's modules in line with the integration list in two passes, with an
        /// optional rack replacement between them.
        /// </summary>
        public static void UpdateBusAndModules(IProject project, CpuDataBase cpu, RackDataBase oldRackData, RackBase newRackTemplate, IEnumerable<ArchitexToMasterTool.DeviceIntegration> modules)
        {
            // Works on the first rack of the CPU configuration; when there is none, nothing is
            // changed and the diagram is not refreshed.
            RackDataBase rack = cpu.Configuration.GetRacks().FirstOrDefault() as RackDataBase;
            if (rack != null)
            {
                foreach (ArchitexToMasterTool.DeviceIntegration module in modules)
                {
                    if (module.IntegrationGuid != Guid.Empty) // to avoid moduleIntegrationGuid empty when occurs distribution change
                    {
                        // Same name will be used in Nexto File even if it was not found where slot is occuped but it is marked as modified.
                        // In case the infrastructure is changed always is a new instance.
                        if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, module.IntegrationGuid))
                        {
                            // First pass: each listed module that still exists is taken off the
                            // rack, so the second pass can place it again at its integration
                            // RackSlot.
                            ModuleDataBase existingModule = cpu.Configuration.GetDevice(module.IntegrationGuid) as ModuleDataBase;
                            if (existingModule != null)
                            {
                                rack.RemoveDevice(existingModule);
                            }
                        }
                    }
                }

                // The rack is replaced only when the new template's device type differs from the
                // current rack device's type. Afterwards the first configured rack is read again,
                // because the old rack data has been removed from the configuration.
                if ((DeviceBuilder.FindDevice(oldRackData) as RackBase).GetType() != newRackTemplate.GetType())
                {
                    UpdateRack(project, cpu, oldRackData, newRackTemplate);
                    rack = cpu.Configuration.GetRacks().FirstOrDefault() as RackDataBase;
                }

                foreach (ArchitexToMasterTool.DeviceIntegration module in modules)
                {
                    // Second pass: an empty IntegrationGuid means a module to create. A non-empty
                    // guid that no longer exists in the project is skipped, so such a module is
                    // neither created nor updated.
                    if (module.IntegrationGuid == Guid.Empty)
                    {
                        CreateModule(project, cpu, rack, module);
                    }
                    else if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, module.IntegrationGuid))
                    {
                        UpdateModule(project, cpu, rack, module);
                    }
                }

                // The diagram is refreshed only when the active view is the diagram editor;
                // otherwise the null-conditional call does nothing.
                DiagramEditorWrapper diagram = SystemInstances.Engine.Frame?.ActiveView as DiagramEditorWrapper;
                diagram?.ForceRefresh();
            }
        }

        public static void UpdateProfibusRemotes(IProject project, IEnumerable<ArchitexToMasterTool.RemoteIntegration> profibusRemotes, IEnumerable<ArchitexToMasterTool.ModuleOfRemoteIntegration> profibusModules)
        {
            // Counts every head in the list, whether created or updated, and is passed as the
            // insert position only to heads being created.
            int profibusRemoteIndex = 0;
            foreach (ArchitexToMasterTool.RemoteIntegration profibusHead in profibusRemotes)
            {
                // Modules belong to a head when their HeadName equals the head's Name exactly
                // (ordinal, case-sensitive).
                List<ArchitexToMasterTool.ModuleOfRemoteIntegration> modulesOfThisHead = profibusModules.ToList().FindAll((moduleOfHead) => moduleOfHead.HeadName.Equals(profibusHead.Name));
                // A head with an empty guid, or with a guid that no longer exists in the project,
                // is created anew; all other heads are updated.
                if (profibusHead.IntegrationGuid == Guid.Empty || !SystemInstances.ObjectMgr.ExistsObject(project.Handle, profibusHead.IntegrationGuid))
                {
                    CreateProfibusRemote(project, profibusHead, modulesOfThisHead, profibusRemoteIndex);
                }
                else if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, profibusHead.IntegrationGuid))
                {
                    UpdateProfibusRemote(project, profibusHead, modulesOfThisHead);
                }
                profibusRemoteIndex++;
            }
        }

        /// <summary>
        /// Creates every listed remote without an insert position, so CreateProfibusRemote passes
        /// -1 to the add command. Modules are matched to a remote by HeadName.
        /// </summary>
        public static void CreateProfibusRemotes(IProject project, IEnumerable<ArchitexToMasterTool.RemoteIntegration> profibusRemotes, IEnumerable<ArchitexToMasterTool.ModuleOfRemoteIntegration> profibusModules)
        {
            foreach (ArchitexToMasterTool.RemoteIntegration remote in profibusRemotes)
            {
                List<ArchitexToMasterTool.ModuleOfRemoteIntegration> modulesOfThisHead = profibusModules.ToList().FindAll((moduleOfHead) => moduleOfHead.HeadName.Equals(remote.Name));
                CreateProfibusRemote(project, remote, modulesOfThisHead);
            }
        }

        /// <summary>
        /// Creates or updates all GVLs first and then all POUs, records those whose declarations
        /// use direct addressing, and stores that record in the project.
        /// </summary>
        public static void UpdateGvlsAndPous(IProject project, List<ArchitexToMasterTool.GvlIntegration> gvls, List<ArchitexToMasterTool.PouIntegration> pous)
        {
            // Holds the target folder of every GVL and POU, duplicates included. FixObjectFolder
            // uses it to tell whether a folder an object leaves is still a target for some other
            // object.
            List<string> requiredFolders = new List<string>();
            IEnumerable<string> folders = gvls.Select((gvl) => gvl.Folder);
            requiredFolders.AddRange(folders);
            folders = pous.Select((pou) => pou.Folder);
            requiredFolders.AddRange(folders);

            foreach (ArchitexToMasterTool.GvlIntegration gvl in gvls)
            {
                Guid guid = UpdateGvl(project, gvl, requiredFolders.ToList());
                // Only the variable declaration text is tested. A declaration containing " xIn AT
                // %IX6.0 : BOOL;" matches, since the pattern needs a space, AT or at, spaces, %,
                // one of I/Q/M, one of X/D/B/W/L and digits.
                if (Regex.IsMatch(gvl.VarDeclarationContent, DirectAddresingRegexPattern))
                {
                    ObjectsToSuspend.Add(guid);
                }
            }
            foreach (ArchitexToMasterTool.PouIntegration pou in pous)
            {
                Guid guid = UpdatePou(project, pou, requiredFolders.ToList());
                // POU code content is not tested, only its declarations.
                if (Regex.IsMatch(pou.VarDeclarationContent, DirectAddresingRegexPattern))
                {
                    ObjectsToSuspend.Add(guid);
                }
            }

            // With cluster redundancy enabled, every recorded guid is registered as a
            // non-redundant area. This includes guids loaded from earlier runs' stored list.
            if (RedundancyHelper.IsClusterRedundantEnabled(project.Handle))
            {
                UpdateRedundancyObjectAreas(project, ObjectsToSuspend.All);
            }

            // Persist the object guids that were potentially in suspended state in the project
            ObjectsToSuspend.SaveToProject(project);
        }

        /// <summary>
        /// Suspends modification protection for each recorded GVL or POU. If the cache is empty,
        /// All first loads the list stored in the primary project.
        /// </summary>
        public static void SuspendPreventModification()
        {
            foreach (Guid guid in ObjectsToSuspend.All)
            {
                AP.PreventObjectModification.Suspend(guid);
            }
        }

        /// <summary>
        /// Resumes protection for the same guids that SuspendPreventModification suspended, as long
        /// as the list has not changed in between.
        /// </summary>
        public static void ResumePreventModification()
        {
            foreach (Guid guid in ObjectsToSuspend.All)
            {
                AP.PreventObjectModification.Resume(guid);
            }
        }

        /// <summary>
        /// Switches each PROFIBUS master on the rack whose MRP mode parameter is "1" back to "0",
        /// then lets the redundancy routine re-evaluate it.
        /// </summary>
        public static void ResetProfibusRedundancy(IProject project, RackDataBase rackData)
        {
            Guid lastGuid = Guid.Empty;
            foreach (Guid currentGuid in rackData.GetDeviceList())
            {
                // Empty entries, and a guid equal to the last non-empty one, are skipped, so a
                // device listed several times in a row is handled once. A, A, empty, A, B handles
                // A and then B, because lastGuid is not updated on the empty entry.
                if (currentGuid != Guid.Empty && currentGuid != lastGuid)
                {
                    IDeviceObject currentDevice = CoDeSysDeviceHelper.GetDevice(project.Handle, currentGuid);
                    ModuleDataBase currentModule = Evsatro.Devices.DeviceData.Configuration.FindDevice(currentDevice.MetaObject.ObjectGuid, project.Handle) as ModuleDataBase;
                    if (currentModule != null)
                    {
                        ModuleBase moduleDevice = DeviceBuilder.FindDevice(currentModule) as ModuleBase;
                        if (moduleDevice != null && ProfibusHelper.IsProfibusMaster(moduleDevice.Categories))
                        {
                            IParameter redundancyParam = ParameterHelper.GetConnectorParameter((long)ProfibusMaster.RedundancyEnum.MrpMode, currentDevice.Connectors[0]);
                            // The value test ignores case. Masters with any other value, or
                            // without the parameter on their first connector, are left unchanged.
                            if (redundancyParam != null && redundancyParam.Value.Equals("1", StringComparison.OrdinalIgnoreCase))
                            {
                                // 1. Change protocol MRP to none
                                Editor profibusEditor = new Editor(currentDevice.MetaObject);
                                ParameterHelper.SetParameter("0", profibusEditor, redundancyParam);
                                profibusEditor.Save(true);
                                // 2. reevaluate number of redundant parameters (N/A,1,2)
                                currentDevice = CoDeSysDeviceHelper.GetDevice(project.Handle, currentGuid);
                                PROFIBUSRedundancy routine = new PROFIBUSRedundancy();
                                routine.OnObjectModified(currentDevice.MetaObject.ObjectGuid, project.Handle);
                            }
                        }
                    }
                    lastGuid = currentGuid;
                }
            }
        }

        /// <summary>
        /// For each integration module flagged IsRedundant that is a PROFIBUS master with an MRP
        /// mode parameter, the method queues it as confirmed, sets the parameter to "1", saves, and
        /// runs the routine on the device fetched again. Modules not flagged are left as they are;
        /// this method never clears redundancy.
        /// </summary>
        public static void SetProfibusRedundancy(IProject project, IEnumerable<ArchitexToMasterTool.DeviceIntegration> modules)
        {
            foreach (ArchitexToMasterTool.DeviceIntegration module in modules)
            {
                // The master is found by IntegrationGuid when set and by Name otherwise; the same
                // lookup is repeated after the save.
                IDeviceObject profibusMaster = module.IntegrationGuid != Guid.Empty ? CoDeSysDeviceHelper.GetDevice(project.Handle, module.IntegrationGuid) : CoDeSysDeviceHelper.GetDeviceByName(project.Handle, module.Name);
                ModuleDataBase currentModule = Evsatro.Devices.DeviceData.Configuration.FindDevice(profibusMaster.MetaObject.ObjectGuid, project.Handle) as ModuleDataBase;
                if (currentModule != null)
                {
                    ModuleBase moduleDevice = DeviceBuilder.FindDevice(currentModule) as ModuleBase;
                    if (moduleDevice != null && ProfibusHelper.IsProfibusMaster(moduleDevice.Categories))
                    {
                        IParameter redundancyParam = ParameterHelper.GetConnectorParameter((long)ProfibusMaster.RedundancyEnum.MrpMode, profibusMaster.Connectors[0]);
                        if (redundancyParam != null && module.IsRedundant)
                        {
                            AddToRedundantProfibusMasterList(project, profibusMaster.MetaObject.ObjectGuid, true);
                            Editor profibusEditor = new Editor(profibusMaster.MetaObject);
                            ParameterHelper.SetParameter("1", profibusEditor, redundancyParam);
                            profibusEditor.Save(true);
                            profibusMaster = module.IntegrationGuid != Guid.Empty ? CoDeSysDeviceHelper.GetDevice(project.Handle, module.IntegrationGuid) : CoDeSysDeviceHelper.GetDeviceByName(project.Handle, module.Name);
                            PROFIBUSRedundancy routine = new PROFIBUSRedundancy();
                            routine.OnObjectModified(profibusMaster.MetaObject.ObjectGuid, project.Handle);
                        }
                    }
                }
            }
        }

        // Inside PROFIBUS routine it reevaluates project's profibus redundant masters:
        // if it has the reduncacy parameter equals to 1 but the redundant device is not the next one in line then the redundancy is removed.
        // So this Addition must consider even redundant master if 3S's method does not identify the parameter value as Value == 1
        // a slave master's address is above the redundant master
        // For legacy projects there are redundant master with value 0 not identified by item above 
        // those masters are added in list without confirmation of value 1
        public static void AddToRedundantProfibusMasterList(IProject project, Guid profibusMasterGuid, bool isRedundancyConfirmed = false)
        {
            // A master already queued is skipped, so repeated calls for one master leave a single
            // entry.
            if (!RedundantProfibusMasterGuids.Contains(profibusMasterGuid))
            {
                // Without confirmation, the master is queued when it is found and its first
                // connector carries the MRP mode parameter, whatever that parameter's value. A
                // master that is not found is not queued.
                if (!isRedundancyConfirmed)
                {
                    IDeviceObject profibusMaster = CoDeSysDeviceHelper.GetDevice(project.Handle, profibusMasterGuid);
                    IParameter redundancyParam = profibusMaster != null ? ParameterHelper.GetConnectorParameter((long)ProfibusMaster.RedundancyEnum.MrpMode, profibusMaster.Connectors[0]) : null;
                    if (redundancyParam != null) // protection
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
        /// Runs one routine instance over every master queued by the create, update, move and set
        /// methods. The static list is read as it stands and is not emptied here.
        /// </summary>
        public static void RunProfibusRedundancyRoutines(IProject project)
        {
            PROFIBUSRedundancy routine = new PROFIBUSRedundancy();
            foreach (Guid guid in RedundantProfibusMasterGuids)
            {
                routine.OnObjectModified(guid, project.Handle);
            }
        }

        /// <summary>
        /// Applies a profile change in three steps only when the new profile differs from the
        /// current one ignoring case, so "ABC" against "abc" changes nothing. A null newProfile
        /// throws on the comparison.
        /// </summary>
        public static void UpdateProjectProfile(IProject project, string newProfile)
        {
            string currentProfile = ProjectUpdate.GetCurrentProfile(project.Handle);
            if (!newProfile.Equals(currentProfile, StringComparison.OrdinalIgnoreCase))
            {
                ProjectUpdate.UpdateProjectInfoObject(project.Handle, newProfile);
                ProjectUpdate.UpdateMachineProfile(project.Handle);
                ProjectUpdate.UpdateCpuForNewProfile(project.Handle, newProfile);
            }
        }

        /// <summary>
        /// Writes the integration network settings into a modifiable copy of the Ethernet connector
        /// and commits the copy with SetObject. An exception anywhere before that shows an error
        /// box, and SetObject is never reached.
        /// </summary>
        public static void SaveNetParameters(ArchitexToMasterTool.ProjectIntegration integrationInfo, ArchitexToMasterTool.NetworkIntegration network, IExplicitConnector explicitConnector)
        {
            try
            {
                IExplicitConnector ethConnector = SystemInstances.ObjectMgr.GetObjectToModify(explicitConnector.MetaObject).Object as IExplicitConnector;

                IParameter6 ipaddress = ParameterHelper.GetConnectorParameter((long)ParamControlBase.ParamaterGuid.IpAddress, ethConnector);
                IParameter6 subnetmask = ParameterHelper.GetConnectorParameter((long)ParamControlBase.ParamaterGuid.SubnetMask, ethConnector);
                IParameter6 gateway = ParameterHelper.GetConnectorParameter((long)ParamControlBase.ParamaterGuid.Gateway, ethConnector);
                IParameter6 dhot2ipaddress = ParameterHelper.GetConnectorParameter((long)HmiInterface.ParamaterGuid.Dhot2IpAddress, ethConnector);
                IParameter6 dhot2plcbipaddress = ParameterHelper.GetConnectorParameter((long)HmiInterface.ParamaterGuid.HalfClusterNonActiveplcBIpAddress, ethConnector);
                IParameter6 dhot2IpMethod = ParameterHelper.GetConnectorParameter((long)HmiInterface.ParamaterGuid.Dhot2IpMethod, ethConnector);
                IParameter6 dhot2plcbactiveplcipaddress = ParameterHelper.GetConnectorParameter((long)HmiInterface.ParamaterGuid.HalfClusterActiveActiveplcBIpAddress, ethConnector);
                IParameter6 pingenabled = ParameterHelper.GetConnectorParameter((long)ParamControlBase.ParamaterGuid.PingEnabled, ethConnector);
                IParameter6 dhcpclient = ParameterHelper.GetConnectorParameter((long)HmiInterface.ParamaterGuid.Dhcp, ethConnector);

                // Addresses are first converted to parameter text. IP, mask and gateway are each
                // written only when the converted text is a valid IP, so an invalid value keeps
                // the parameter's current value.
                string ipAddressString = ParameterHelper.FromIPAddress(network.IPAddress);
                string subnetworkMaskString = ParameterHelper.FromIPAddress(network.SubnetworkMask);
                string gatewayAddressString = ParameterHelper.FromIPAddress(network.GatewayAddress);

                // Written only when the connector has the DHCP parameter; bool.ToString stores
                // "True" or "False".
                if (dhcpclient != null)
                    dhcpclient.Value = network.ObtainIpAddressAutomatically.ToString(CultureInfo.InvariantCulture);

                if (NetworkHelper.IsValidIP(ipAddressString))
                    ipaddress.Value = ipAddressString;

                if (NetworkHelper.IsValidIP(subnetworkMaskString))
                    subnetmask.Value = subnetworkMaskString;

                if (NetworkHelper.IsValidIP(gatewayAddressString))
                    gateway.Value = gatewayAddressString;

                // The DHOT2 parameters are set only for half-cluster projects whose connector has
                // the DHOT2 IP parameter. The plcAIP and plcBIP writes below are defaults that the
                // IP-method branches may overwrite.
                if(dhot2ipaddress != null && integrationInfo.IsHalfCluster)
                {
                    string plcAIP = ParameterHelper.FromIPAddress(network.NonActivePlcAIPAddress);
                    string plcBIP = ParameterHelper.FromIPAddress(network.NonActivePlcBIPAddress);
                    string activePlcIPAddress = ParameterHelper.FromIPAddress(network.ActivePlcBIPAddress);

                    if (NetworkHelper.IsValidIP(plcAIP))
                        dhot2ipaddress.Value = plcAIP;

                    if (NetworkHelper.IsValidIP(plcBIP))
                        dhot2plcbipaddress.Value = plcBIP;

                    if(dhot2IpMethod != null && integrationInfo.IsHalfCluster)
                    {
                        // IpMethod is stored as received and compared with the invariant decimal
                        // text of EthernetIpMethod values. A method matching none of the four
                        // branches keeps only the defaults written above.
                        dhot2IpMethod.Value = network.IpMethod;

                        // Here later writes win. With valid own IP X and active PLC IP Y, the
                        // DHOT2 IP becomes X instead of plcAIP, and both PLC B fields become Y
                        // instead of plcBIP.
                        if(network.IpMethod == ((int)EthernetIpMethod.AssignByPlcLogicCode).ToString(CultureInfo.InvariantCulture))
                        {
                            // DHOT2 is always this plc
                            if (NetworkHelper.IsValidIP(ipAddressString))
                                dhot2ipaddress.Value = ipAddressString;

                            // Get Active PLC IP from Not Active's item.
                            if (NetworkHelper.IsValidIP(activePlcIPAddress))
                            {
                                dhot2plcbactiveplcipaddress.Value = activePlcIPAddress;
                                dhot2plcbipaddress.Value = activePlcIPAddress;
                            }
                        }
                        else if (network.IpMethod == ((int)EthernetIpMethod.Dhot2PlcA).ToString(CultureInfo.InvariantCulture))
                        {
                            // DHOT2 is this plc
                            if (NetworkHelper.IsValidIP(ipAddressString))
                                dhot2plcbactiveplcipaddress.Value = ipAddressString;

                            // Get PlcA IP from Not Active's item.
                            if (NetworkHelper.IsValidIP(plcAIP))
                                dhot2plcbipaddress.Value = plcAIP;
                        }
                        else if (network.IpMethod == ((int)EthernetIpMethod.AssignStaticIP).ToString(CultureInfo.InvariantCulture) || network.IpMethod == ((int)EthernetIpMethod.AssignByName).ToString(CultureInfo.InvariantCulture))
                        {
                            // Static and by-name assignment both store this PLC's own IP as the
                            // active PLC B address.
                            if (NetworkHelper.IsValidIP(ipAddressString))
                                dhot2plcbactiveplcipaddress.Value = ipAddressString;
                        }
                        else if (network.IpMethod == ((int)EthernetIpMethod.Dhot2PlcB).ToString(CultureInfo.InvariantCulture))
                        {
                            // The active PLC B field is taken from the integration's
                            // ActivePlcBIPAddress, and only when that address is valid.
                            if (NetworkHelper.IsValidIP(activePlcIPAddress))
                                dhot2plcbactiveplcipaddress.Value = activePlcIPAddress;
                        }
                    }
                }

                if (pingenabled != null)
                {
                    // Ping is switched on whenever the connector has the parameter, stored as
                    // "TRUE".
                    pingenabled.Value = true.ToString().ToUpperInvariant();
                }

                // Commits the modified connector copy; this line is reached only when no step
                // above threw.
                SystemInstances.ObjectMgr.SetObject(ethConnector.MetaObject, true);
            }
            catch (Exception)
            {
                VeltebexMessageBox.ShowError("Error while saving NET parameters.");
            }
        }

        /// <summary>
        /// Fills in IntegrationGuid for device entries that have none, or whose guid is not in the
        /// project, by looking the device up by Name, then rewrites the file. Nothing is read or
        /// written when the file is missing or the JSON text is null or empty.
        /// </summary>
        public static void GenerateReturnDevices(IProject project, string integrationFilePath, string jsonArray, Dictionary<string, Guid> cacheGuids)
        {
            if (File.Exists(integrationFilePath) && !String.IsNullOrEmpty(jsonArray))
            {
                JArray jArray = JArray.Parse(jsonArray);
                foreach (JToken token in jArray)
                {
                    JObject item = (JObject)token;
                    if ((Guid)item["IntegrationGuid"] == Guid.Empty || !SystemInstances.ObjectMgr.ExistsObject(project.Handle, (Guid)item["IntegrationGuid"]))
                    {
                        string deviceName = (string)item["Name"];
                        IDeviceObject device = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, deviceName);
                        if (device != null)
                        {
                            item["IntegrationGuid"] = device.MetaObject.ObjectGuid;
                            // Each resolved name goes into the shared cache for
                            // GenerateReturnNets. Dictionary.Add throws when the name is already
                            // cached, for example when two entries carry the same name.
                            cacheGuids.Add(deviceName, device.MetaObject.ObjectGuid);
                        }
                    }
                }

                // The file is overwritten with the whole array, including unchanged entries;
                // JArray.ToString writes it indented.
                File.WriteAllText(integrationFilePath, jArray.ToString());
            }
        }

        /// <summary>
        /// Performs the same write-back for network entries, keyed by DeviceName. Only entries with
        /// an empty guid are resolved; a non-empty guid is kept even if that object is no longer in
        /// the project.
        /// </summary>
        public static void GenerateReturnNets(IProject project, ArchitexToMasterTool.ProjectIntegration integrationInfo, string netsJsonArray, Dictionary<string, Guid> cacheGuids)
        {
            if (File.Exists(integrationInfo.NetsFilePath) && !String.IsNullOrEmpty(netsJsonArray))
            {
                JArray jArray = JArray.Parse(netsJsonArray);
                foreach (JToken token in jArray)
                {
                    JObject item = (JObject)token;
                    if ((Guid)item["IntegrationGuid"] == Guid.Empty)
                    {
                        string deviceName = (string)item["DeviceName"];

                        // Names cached by GenerateReturnDevices in the same dictionary are reused
                        // without another project lookup; new lookups are added to the cache.
                        if (cacheGuids.ContainsKey(deviceName))
                        {
                            item["IntegrationGuid"] = cacheGuids[deviceName];
                        }
                        else
                        {
                            IDeviceObject device = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, deviceName);
                            if (device != null)
                            {
                                item["IntegrationGuid"] = device.MetaObject.ObjectGuid;
                                cacheGuids.Add(deviceName, device.MetaObject.ObjectGuid);
                            }
                        }
                    }
                }

                File.WriteAllText(integrationInfo.NetsFilePath, jArray.ToString());
            }
        }

        private static void SetProfibusRemoteParameters(IDeviceObject profibusRemoteDevice, ArchitexToMasterTool.RemoteIntegration remote, Editor profibusRemoteEditor)
        {
            // Writes the remote's slave address and rack value into connector 33 through the
            // caller's editor; the caller saves the editor. When that connector is absent, nothing
            // is written.
            IConnector profibusRemoteConnector = ParameterHelper.GetConnector(profibusRemoteDevice, 33);
            if (profibusRemoteConnector != null)
            {
                IParameter addressParam = ParameterHelper.GetConnectorParameter((long)PROFIBUSSlave.ProfibusSlaveAddress, profibusRemoteConnector);
                ParameterHelper.SetParameter(remote.SlaveAddress.ToString(CultureInfo.InvariantCulture), profibusRemoteEditor, addressParam);
                IParameter paramNextoConfig = ParameterHelper.GetConnectorParameter((long)PROFIBUSSlave.ProfilbusSlaveParam, profibusRemoteConnector);
                // The user parameter string is turned into bytes. Only an 8-byte array is changed,
                // with the byte at index 6 set to remote.NextoRack, and is written back under
                // userPrmData/userParameter. Any other length leaves the user parameters as they
                // were.
                byte[] paramValues = ParameterHelper.ConvertStringParamToByteArray(paramNextoConfig.SubElements["userPrmData"].SubElements["userParameter"].Value);
                if (paramValues.Length == 8)
                {
                    paramValues[6] = remote.NextoRack;
                    ParameterHelper.SetParameter(ParameterHelper.ConvertByteArrayToStringParam(paramValues), profibusRemoteEditor,
                                              paramNextoConfig, "userPrmData", "userParameter");
                }
            }
        }

        private static void SetProfibusModuleParameters(IDeviceObject profibusModuleDevice, ArchitexToMasterTool.ModuleOfRemoteIntegration moduleOfRemote, Editor profibusModuleEditor)
        {
            // The module base parameter is set only when the integration gives a non-empty value
            // and the device has that parameter.
            if (!String.IsNullOrEmpty(moduleOfRemote.PontoModuleBase))
            {
                IParameter moduleBaseParam = ParameterHelper.GetParameter((long)PROFIBUSSlaveModule.ModuleBase, profibusModuleDevice.MetaObject.Object as IDeviceObject, (int)PROFIBUSSlaveModule.SubmoduleElement.ModuleBase);
                if (moduleBaseParam != null)
                {
                    ParameterHelper.SetParameter(moduleOfRemote.PontoModuleBase, profibusModuleEditor, moduleBaseParam);
                }
            }
        }

        /// <summary>
        /// Replaces the old rack with a new instance of the template under a new guid, at the old
        /// rack's diagram position. It runs only when the diagram editor is the active view and all
        /// inputs are present; otherwise nothing changes.
        /// </summary>
        private static void UpdateRack(IProject project, CpuDataBase cpu, RackDataBase oldRackData, RackBase newRackTemplate)
        {
            DiagramEditorWrapper diagram = SystemInstances.Engine.Frame?.ActiveView as DiagramEditorWrapper;
            RackBase oldRackDevice = DeviceBuilder.FindDevice(oldRackData) as RackBase;
            if (diagram != null && cpu != null && cpu.Configuration != null && oldRackDevice != null && newRackTemplate != null)
            {
                NPointF position = oldRackDevice.Shape.Location;
                // The old rack leaves both the configuration and the diagram before the new one is
                // created.
                cpu.Configuration.RemoveDevice(oldRackData);
                diagram.RemoveRack(oldRackDevice);
                RackBase newRackDevice = DeviceBuilder.CreateDeviceFromDeviceBase(newRackTemplate, Guid.NewGuid(), diagram.Configuration) as RackBase;
                newRackDevice.Shape.Location = position;
                diagram.Document.ActiveLayer.AddChild(newRackDevice.Shape);
                // The new rack joins the configuration only when the created device has data; the
                // caller then takes the first configured rack.
                if (newRackDevice.Data != null)
                {
                    cpu.Configuration.AddDevice(newRackDevice.Data);
                }
                // The redundancy panel is placed against the new rack, and the diagram is saved
                // after all steps above.
                diagram.UpdateRedundancyPanelPosition(newRackDevice);
                diagram.Save(true);
            }
        }

        /// <summary>
        /// Renames the module data, places it at its integration RackSlot, re-enables the device,
        /// refreshes its EtherCAT address and saves. The device editor is saved last.
        /// </summary>
        private static void UpdateModule(IProject project, CpuDataBase cpu, RackDataBase rack, ArchitexToMasterTool.DeviceIntegration module)
        {
            IDeviceObject device = CoDeSysDeviceHelper.GetDevice(project.Handle, module.IntegrationGuid);
            Editor deviceEditor = new Editor(device.MetaObject);
            ModuleDataBase existingModule = cpu.Configuration.GetDevice(module.IntegrationGuid) as ModuleDataBase;

            if (deviceEditor != null && existingModule != null)
            {
                existingModule.DeviceName = module.Name;
                ModuleBase existingModuleDevice = DeviceBuilder.FindDevice(existingModule) as ModuleBase;
                if (existingModuleDevice != null)
                {
                    // The first pass of UpdateBusAndModules took this module off the rack, so this
                    // adds it back at the integration slot using the device's Slots value.
                    rack.AddDevice(existingModule, module.RackSlot, existingModuleDevice.Slots);
                    rack.Save();
                    DiagramEditorWrapper.SetDisabledDevice(project.Handle, device.MetaObject.ObjectGuid, false);
                    existingModule.UpdateEthercatAddress();
                    existingModule.Save();
                }
                deviceEditor.Save(true);
            }
        }

        private static void CreateModule(IProject project, CpuDataBase cpu, RackDataBase rack, ArchitexToMasterTool.DeviceIntegration module)
        {
            // The module is created from the newest device description for its identification id;
            // with no description found, nothing is created.
            IDeviceDescription moduleDevdesc = DeviceHelper.GetNewestDeviceDescription(module.DeviceIdentificationId);

            if (moduleDevdesc != null)
            {
                // Add to Codesys
                WizardModule wizardModule = new WizardModule(moduleDevdesc, module.RackSlot);
                wizardModule.DeviceName = module.Name;
                // The module is created in the project under the CPU using the wizard's
                // description and name.
                IDeviceObject addedModule = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(project.Handle, cpu.MetaObject.ObjectGuid, wizardModule.DeviceDescription.DeviceIdentification, wizardModule.DeviceName);

                ModuleDataBase addedModuleData = cpu.Configuration.GetDevice(addedModule.MetaObject.ObjectGuid) as ModuleDataBase;
                // Rack placement, enabling and the EtherCAT address update happen only when the
                // CPU configuration returns the new object as module data.
                if (addedModuleData != null)
                {
                    ModuleBase moduleDevice = DeviceBuilder.FindDevice(addedModuleData) as ModuleBase;
                    rack.AddDevice(addedModuleData, wizardModule.Slot, moduleDevice.Slots);
                    DiagramEditorWrapper.SetDisabledDevice(project.Handle, addedModuleData.DeviceObject.MetaObject.ObjectGuid, false);
                    addedModuleData.UpdateEthercatAddress();
                    addedModuleData.Save();
                }
            }
        }

        private static void CreateProfibusModule(IProject project, IDeviceObject profibusRemoteDevice, IDeviceDescription profibusRemoteDevdesc, ArchitexToMasterTool.ModuleOfRemoteIntegration moduleOfRemote, int index = -1)
        {
            // The add-device command takes eight strings: project handle, parent remote guid,
            // insert index (-1 by default), the remote description's type, id and version, the
            // module id, and the module name.
            string[] openArgs = new string[8];
            openArgs[0] = String.Concat(project.Handle, string.Empty);
            openArgs[1] = profibusRemoteDevice.MetaObject.ObjectGuid.ToString();
            openArgs[2] = index.ToString(CultureInfo.InvariantCulture);
            openArgs[3] = profibusRemoteDevdesc.DeviceIdentification.Type.ToString();
            openArgs[4] = profibusRemoteDevdesc.DeviceIdentification.Id;
            openArgs[5] = profibusRemoteDevdesc.DeviceIdentification.Version;
            openArgs[6] = moduleOfRemote.ModuleId;
            openArgs[7] = moduleOfRemote.Name;
            (SystemInstances.Engine.CommandManager as ICommandManager2)?.ExecuteCommand(CommandGuids.AddDeviceCommandGuid, openArgs);

            // The new module is found by name, so its parameters land on the right device only
            // when that name is unique in the project. If the command manager is not an
            // ICommandManager2, no command runs.
            IDeviceObject newRemoteModule = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, moduleOfRemote.Name);
            Editor remoteModuleEditor = new Editor(newRemoteModule.MetaObject);
            if (remoteModuleEditor != null)
            {
                SetProfibusModuleParameters(newRemoteModule, moduleOfRemote, remoteModuleEditor);
                remoteModuleEditor.Save(true);
            }
        }

        private static void UpdateProfibusModule(IProject project, ArchitexToMasterTool.ModuleOfRemoteIntegration moduleOfRemote)
        {
            // Rewrites the module base parameter on the existing module and saves it, then renames
            // the object to the integration name.
            IDeviceObject currentDevice = CoDeSysDeviceHelper.GetDevice(project.Handle, moduleOfRemote.IntegrationGuid);
            Editor deviceEditor = new Editor(currentDevice.MetaObject);
            if (deviceEditor != null)
            {
                SetProfibusModuleParameters(currentDevice, moduleOfRemote, deviceEditor);
                deviceEditor.Save(true);
                SystemInstances.ObjectMgr.RenameObject(project.Handle, moduleOfRemote.IntegrationGuid, moduleOfRemote.Name);
            }
        }

        private static void CreateProfibusRemote(IProject project, ArchitexToMasterTool.RemoteIntegration remote, List<ArchitexToMasterTool.ModuleOfRemoteIntegration> modulesOfRemote, int index = -1)
        {
            // The parent master is found by MasterName, even when a master guid exists in the
            // integration data.
            IDeviceObject profibusMaster = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, remote.MasterName);
            IDeviceDescription profibusRemoteDevdesc = DeviceHelper.GetNewestDeviceDescription(remote.DeviceIdentificationId);

            // Seven strings this time: project handle, parent master guid, insert index, the
            // remote description's type, id and version, and the remote name.
            string[] openArgs = new string[7];
            openArgs[0] = string.Concat(project.Handle, string.Empty);
            openArgs[1] = profibusMaster.MetaObject.ObjectGuid.ToString();
            openArgs[2] = index.ToString(CultureInfo.InvariantCulture);
            openArgs[3] = profibusRemoteDevdesc.DeviceIdentification.Type.ToString();
            openArgs[4] = profibusRemoteDevdesc.DeviceIdentification.Id;
            openArgs[5] = profibusRemoteDevdesc.DeviceIdentification.Version;
            openArgs[6] = remote.Name;
            (SystemInstances.Engine.CommandManager as ICommandManager2)?.ExecuteCommand(CommandGuids.AddDeviceCommandGuid, openArgs);

            IDeviceObject profibusRemoteDevice = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, remote.Name);
            Editor profibusRemoteEditor = new Editor(profibusRemoteDevice.MetaObject);
            // Parameters and modules are applied only when the new device is in the PROFIBUS slave
            // category; its modules are created without an index.
            if (profibusRemoteEditor != null && ProfibusHelper.IsProfibusSlave(profibusRemoteDevice.DeviceInfo.Categories))
            {
                SetProfibusRemoteParameters(profibusRemoteDevice, remote, profibusRemoteEditor);
                profibusRemoteEditor.Save(true);

                // create module for each master profibus header
                foreach (ArchitexToMasterTool.ModuleOfRemoteIntegration moduleOfRemote in modulesOfRemote)
                {
                    CreateProfibusModule(project, profibusRemoteDevice, profibusRemoteDevdesc, moduleOfRemote);
                }
            }

            // The master is queued for redundancy re-evaluation whether or not the slave branch
            // ran.
            AddToRedundantProfibusMasterList(project, profibusMaster.MetaObject.ObjectGuid);
        }

        private static void UpdateProfibusRemote(IProject project, ArchitexToMasterTool.RemoteIntegration remote, List<ArchitexToMasterTool.ModuleOfRemoteIntegration> modulesOfRemote)
        {
            // Set when the remote or any of its modules changes, and only then is the master
            // queued.
            bool isMasterAffected = false;
            IDeviceObject profibusMaster = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, remote.MasterName);
            IDeviceObject profibusRemoteDevice = CoDeSysDeviceHelper.GetDevice(project.Handle, remote.IntegrationGuid);

            // Remote parameters and name are rewritten only when the integration flags the remote
            // as Modified.
            if (remote.Modified)
            {
                Editor profibusRemoteEditor = new Editor(profibusRemoteDevice.MetaObject);
                if (profibusRemoteEditor != null && ProfibusHelper.IsProfibusSlave(profibusRemoteDevice.DeviceInfo.Categories))
                {
                    SetProfibusRemoteParameters(profibusRemoteDevice, remote, profibusRemoteEditor);
                    profibusRemoteEditor.Save(true);
                    SystemInstances.ObjectMgr.RenameObject(project.Handle, remote.IntegrationGuid, remote.Name);
                }
                isMasterAffected = true;
            }

            // The remote's device description is fetched at most once, when the first module needs
            // creating.
            IDeviceDescription profibusRemoteDevdesc = null;
            int profibusModuleIndex = 0;
            foreach (ArchitexToMasterTool.ModuleOfRemoteIntegration moduleOfRemote in modulesOfRemote)
            {
                // A module with an empty or stale guid is created at its position in the
                // integration list. An existing module is updated only when flagged Modified;
                // unmodified existing modules do not queue the master.
                if (moduleOfRemote.IntegrationGuid == Guid.Empty || !SystemInstances.ObjectMgr.ExistsObject(project.Handle, moduleOfRemote.IntegrationGuid))
                {
                    profibusRemoteDevdesc = profibusRemoteDevdesc ?? DeviceHelper.GetNewestDeviceDescription(remote.DeviceIdentificationId);
                    CreateProfibusModule(project, profibusRemoteDevice, profibusRemoteDevdesc, moduleOfRemote, profibusModuleIndex);
                    isMasterAffected = true;
                }
                else if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, moduleOfRemote.IntegrationGuid) && moduleOfRemote.Modified)
                {
                    UpdateProfibusModule(project, moduleOfRemote);
                    isMasterAffected = true;
                }

                profibusModuleIndex++;
            }

            if (isMasterAffected)
            {
                AddToRedundantProfibusMasterList(project, profibusMaster.MetaObject.ObjectGuid);
            }
        }

        /// <summary>
        /// Registers each guid as a non-redundant area on a modifiable copy of the redundancy
        /// object, skipping guids already registered, then commits the copy. Nothing happens when
        /// the project has no redundancy object.
        /// </summary>
        private static void UpdateRedundancyObjectAreas(IProject project, List<Guid> nonRedundantObjectGuids)
        {
            IRedundancyObject redundancyObject = ObjectMgrHelper.Get3SRedundancyObject(project.Handle);
            if (redundancyObject != null)
            {
                IRedundancyObject modifyableRedundancyObject = ObjectMgrHelper.GetObjectToModify(redundancyObject.MetaObject) as IRedundancyObject;
                if (modifyableRedundancyObject != null)
                {
                    // The query is deferred, so each Contains below reads NonRedundantAreas as it
                    // is at that moment.
                    IEnumerable<Guid> objectsRegistered = from objectNonRed in modifyableRedundancyObject.NonRedundantAreas
                                                          select objectNonRed.ObjectGuid;
                    foreach (Guid guid in nonRedundantObjectGuids)
                    {
                        if (!objectsRegistered.Contains(guid))
                        {
                            modifyableRedundancyObject.RegisterNonRedundantArea(guid);
                        }
                    }
                    SystemInstances.ObjectMgr.SetObject(modifyableRedundancyObject.MetaObject, true);
                }
            }
        }

        /// <summary>
        /// Returns the guid of the GVL with the integration name, updating the existing one or
        /// creating it.
        /// </summary>
        private static Guid UpdateGvl(IProject project, ArchitexToMasterTool.GvlIntegration gvl, List<string> requiredFolders)
        {
            Guid guid = Guid.Empty;
            if (GvlHelper.ExistsGvl(project.Handle, gvl.Name))
            {
                guid = GvlHelper.GetGvl(project.Handle, gvl.Name).MetaObject.ObjectGuid;
                // Protection is suspended around the content update and the folder fix, then
                // resumed afterwards.
                AP.PreventObjectModification.Suspend(guid);
                GvlHelper.UpdateGvlContent(project.Handle, guid, gvl.VarDeclarationContent);
                if (!GvlHelper.IsGvlInCorrectFolder(project.Handle, gvl.Name, gvl.Folder))
                {
                    string currentFolderNameGvl = GvlHelper.GetGvlFolderName(project.Handle, gvl.Name);
                    FixObjectFolder(project, gvl, guid, currentFolderNameGvl, requiredFolders);
                }
                AP.PreventObjectModification.Resume(guid);
            }
            else
            {
                // The target folder is found or created in the active application before the GVL
                // is created in it.
                IPSNode gvlFolder = CodeBase.Helper.FolderHelper.ExistsFolder(project.Handle, gvl.Folder) ?
                    CodeBase.Helper.FolderHelper.FindFolder(project.Handle, gvl.Folder) : CodeBase.Helper.FolderHelper.CreateFolder(project.Handle, project.ActiveApplication, gvl.Folder);
                GvlHelper.CreateGvl(gvl.Name, gvl.VarDeclarationContent, gvlFolder);
                IMetaObject modifyableMetaObject = GvlHelper.GetGvl(project.Handle, gvl.Name).MetaObject.GetModifyCopy();
                guid = modifyableMetaObject.ObjectGuid;
                IGVLObject modifyableGvl = modifyableMetaObject.Object as IGVLObject;
                // The new GVL receives the modification-prevention property. A predicate matching
                // GVLs of this name, ignoring case, is registered with PreventObjectModification.
                modifyableGvl.MetaObject.AddProperty(PreventObjectModification.CreateModificationProperty(ModificationOption.OpeningComponentIEC));
                modifyableGvl.MetaObject.Save(true);
                AP.PreventObjectModification.Add(typeof(IGVLObject), ModificationOption.OpeningComponentIEC, (IMetaObjectStub meta) => IsIntegrationObject<IGVLObject>(meta, gvl.Name));
            }
            return guid;
        }

        /// <summary>
        /// Works like UpdateGvl for POUs, but writes both the declaration and the code content.
        /// </summary>
        private static Guid UpdatePou(IProject project, ArchitexToMasterTool.PouIntegration pou, List<string> requiredFolders)
        {
            Guid guid = Guid.Empty;
            if (PouHelper.ExistsPou(project.Handle, pou.Name))
            {
                guid = PouHelper.GetPou(project.Handle, pou.Name).MetaObject.ObjectGuid;
                AP.PreventObjectModification.Suspend(guid);
                PouHelper.UpdatePouST(project.Handle, guid, pou.VarDeclarationContent, pou.CodeContent);
                if (!PouHelper.IsPouInCorrectFolder(project.Handle, pou.Name, pou.Folder))
                {
                    string currentFolderNamePou = PouHelper.GetPouFolderName(project.Handle, pou.Name);
                    FixObjectFolder(project, pou, guid, currentFolderNamePou, requiredFolders);
                }
                AP.PreventObjectModification.Resume(guid);
            }
            else
            {
                IPSNode pouFolder = CodeBase.Helper.FolderHelper.ExistsFolder(project.Handle, pou.Folder) ?
                    CodeBase.Helper.FolderHelper.FindFolder(project.Handle, pou.Folder) : CodeBase.Helper.FolderHelper.CreateFolder(project.Handle, project.ActiveApplication, pou.Folder);
                PouHelper.CreatePou(pouFolder, Guid.NewGuid(), pou.Name, pou.VarDeclarationContent, pou.CodeContent);
                // The returned guid is read back from the object found by name, not taken from the
                // guid passed to CreatePou.
                IMetaObject modifyableMetaObject = PouHelper.GetPou(project.Handle, pou.Name).MetaObject.GetModifyCopy();
                guid = modifyableMetaObject.ObjectGuid;
                IPOUObject modifyablePou = modifyableMetaObject.Object as IPOUObject;
                modifyablePou.MetaObject.AddProperty(PreventObjectModification.CreateModificationProperty(ModificationOption.OpeningComponentIEC));
                modifyablePou.MetaObject.Save(true);
                AP.PreventObjectModification.Add(typeof(IPOUObject), ModificationOption.OpeningComponentIEC, (IMetaObjectStub meta) => IsIntegrationObject<IPOUObject>(meta, pou.Name));
            }
            return guid;
        }

        // Fix object that is not in the place where should be according to integration data.
        // There are few reasons: integration moved it or it was already created in the wrong place
        // Attention to existing list (requiredFolders) which is an optimisation to avoid checking folders that are not required by integration at all
        private static void FixObjectFolder(IProject project, ArchitexToMasterTool.IECCodeObjectIntegration codeObjectIntegration, Guid objectGuid, string currentFolderName, List<string> requiredFolders)
        {
            // Suppose the object sits in Old and should be in New. If New exists, or another
            // object needs Old, the object moves to New (created when missing) and Old is removed
            // once empty. Otherwise Old itself is renamed to New, together with its content.
            bool isFolderInRequired = requiredFolders.Contains(currentFolderName);
            bool isNewFolderExisting = CodeBase.Helper.FolderHelper.ExistsFolder(project.Handle, codeObjectIntegration.Folder);

            if (isNewFolderExisting || isFolderInRequired) // first, move object to required location
            {
                IPSNode newFolder = isNewFolderExisting ? CodeBase.Helper.FolderHelper.FindFolder(project.Handle, codeObjectIntegration.Folder) :
                                                          CodeBase.Helper.FolderHelper.CreateFolder(project.Handle, project.ActiveApplication, codeObjectIntegration.Folder);
                // move object to the location required
                CodeBase.Helper.FolderHelper.MoveObjectToFolder(project.Handle, objectGuid, newFolder);
                // no object in current required folder? delete it...
                IPSNode currentFolder = CodeBase.Helper.FolderHelper.FindFolder(project.Handle, currentFolderName);
                // Count below one means no node is left under the folder after the move.
                if (currentFolder.GetNodes().Count() <= 0)
                {
                    SystemInstances.ObjectMgr.RemoveObject(project.Handle, currentFolder.ObjectGuid);
                }
            }
            else if (!isFolderInRequired) // next, if no folder was required, rename it
            {
                IFolderObject requiredFolder = CodeBase.Helper.FolderHelper.GetFolder(project.Handle, currentFolderName);
                CodeBase.Helper.FolderHelper.UpdateFolderName(project.Handle, requiredFolder.MetaObject.ObjectGuid, codeObjectIntegration.Folder);
            }
        }

        /// <summary>
        /// Returns true when the stub's type is T or derives from it and its name equals one of the
        /// given names ignoring case; "Gvl_Main" matches a stub named "GVL_MAIN".
        /// </summary>
        private static bool IsIntegrationObject<T>(IMetaObjectStub metaObjectStub, params string[] objectsNames)
        {
            return typeof(T).IsAssignableFrom(metaObjectStub.ObjectType) && objectsNames.Contains(metaObjectStub.Name, StringComparer.OrdinalIgnoreCase);
        }
    }
}
