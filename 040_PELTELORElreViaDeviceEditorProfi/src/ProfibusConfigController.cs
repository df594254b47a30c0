/*
 * Runs PROFIBUS DP configuration support inside the host environment, wired entirely through event
 * handlers that OnAllSystemInstancesAvailable attaches. The controller keeps a device buffer of
 * master devices, meaning devices with at least one DP master connector, and every handler narrows
 * that set to masters under the same PLC as the application or project in question. Before a
 * compile it validates those masters and records their errors as device manager messages. After
 * login, download or reset it asks the user whether to initialize the bus, and writes the answer
 * to an online variable; an MD5 checksum per master tells whether the bus configuration changed
 * since the last confirmed download. On project structure changes it gives newly inserted slaves
 * free station addresses, raises the master's highest station address and adjusts the parameter
 * structure bit of slaves whose modules changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Diagnostics;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceEditorProfibus.Data;
using _3S.ElreVia.Utilities;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>
    /// The constructor is empty, so configManager and masterGuids stay null until
    /// OnAllSystemInstancesAvailable runs; members that read them depend on that call having
    /// happened first.
    /// </summary>
    [TypeGuid("{46414195-C234-49e9-A9F1-5E3221A8B810}")]
    [SystemInterface("PELTELOR.ElreVia.DeviceEditorProfibus.Config.IProfibusConfigController")]
    public class ProfibusConfigController : IProfibusConfigController, ISystemInstanceRequiresInitialization
    {
        #region ISystemInstanceRequiresInitialization Members

        /// <summary>
        /// Creates the shared state and subscribes every handler in one place. The ConfigManager
        /// property returns null and MasterGuids is unset until this has run.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            APEnvironment.LanguageModelMgr.BeforeCompile += new CompileEventHandler(OnCompile);

            // The buffer holds the guids of devices for which CheckIsMaster returns true; login,
            // reset, download, compile, plug and project change handling all iterate its
            // DeviceGuids.
            masterGuids = APEnvironment.DeviceMgr.CreateDeviceBuffer(CheckIsMaster);
            APEnvironment.Engine.Projects.AfterPrimaryProjectSwitched += new PrimaryProjectSwitchedEventHandler(OnPrimaryProjectSwitched);
            configManager = new ConfigManager();
            APEnvironment.DeviceMgr.DevicePlugged += new DeviceEventHandler(OnDevicePlugged);
            APEnvironment.DeviceMgr.DevicePlugging += new DeviceCancelEventHandler(OnDevicePlugging);
            APEnvironment.OnlineMgr.AfterApplicationDownload2 += new AfterApplicationDownload2EventHandler(AfterApplicationDownload);
            APEnvironment.OnlineMgr.AfterApplicationLogin += new AfterApplicationLoginEventHandler(AfterApplicationLogin);
            APEnvironment.OnlineMgr.AfterApplicationLogout += new AfterApplicationLogoutEventHandler(AfterApplicationLogout);
        }

        internal ConfigManager ConfigManager
        {
            get { return configManager; }
        }

        /// <summary>
        /// Replacing the buffer through the setter changes the master set seen by every handler at
        /// once, since none of them keeps its own copy.
        /// </summary>
        public IDeviceManagerBuffer MasterGuids
        {
            get
            {
                return masterGuids;
            }
            set
            {
                masterGuids = value;
            }
        }

        /// <summary>
        /// A device with zero DP master connectors is not a master; one or more makes it one.
        /// </summary>
        private bool CheckIsMaster(IDeviceManagerInfo deviceInfo)
        {
            return deviceInfo.FindConnectors(ModuleTypeIds.DpMaster).Count > 0;
        }

        /// <summary>
        /// One GSD buffer is shared by the ProfibusUtil instances created in OnCompile and
        /// ProcessChanges; it is cleared at the start of each compile.
        /// </summary>
        readonly GsdFileBuffer gsdBuffer = new GsdFileBuffer();

        internal GsdFileBuffer GsdBuffer
        {
            get { return gsdBuffer; }
        }

        #endregion

        #region online

        /// <summary>
        /// Only one online application is tracked at a time; this detaches the reset handler
        /// attached at login and forgets that application.
        /// </summary>
        void AfterApplicationLogout(object sender, OnlineEventArgs e)
        {
            if (_onlineApp != null)
            {
                _onlineApp.AfterApplicationReset -= new AfterApplicationResetEventHandler(AfterApplicationReset);
                _onlineApp = null;
            }
        }

        /// <summary>
        /// Scans the masters under the logged-in application's PLC and their DP master connectors.
        /// On the first connector whose boolean host parameter with this id is true, and whose
        /// application provides IOnlineApplication9, it subscribes to application resets and
        /// returns, so a login attaches at most one reset handler.
        /// </summary>
        void AfterApplicationLogin(object sender, OnlineEventArgs e)
        {
            foreach (IDeviceManagerInfo masterInfo in FindAffectedProfibusMaster(e.GuidObject))
            {
                if (masterInfo != null)
                {
                    foreach (IConnector connector in masterInfo.FindConnectors(ModuleTypeIds.DpMaster))
                    {
                        Util.ParameterSetAdapter adapter = new Util.ParameterSetAdapter(connector.HostParameterSet as IParameterSet2);
                        if ((bool)adapter.ReadBool(2147483650L))
                        {
                            // register for application reset
                            _onlineApp = APEnvironment.OnlineMgr.GetApplication(e.GuidObject) as IOnlineApplication9;
                            // If GetApplication returns nothing of type IOnlineApplication9, no
                            // handler is attached and the scan goes on with the next connector.
                            if (_onlineApp != null)
                            {
                                _onlineApp.AfterApplicationReset += new AfterApplicationResetEventHandler(AfterApplicationReset);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every reset option except Original leads to the prompt. checkBusConfig is false, so no
        /// checksum is compared and the user always sees the plain confirmation message.
        /// </summary>
        void AfterApplicationReset(object sender, OnlineResetEventArgs e)
        {
            if (e.Option != ResetOption.Original)
            {
                foreach (IDeviceManagerInfo masterInfo in FindAffectedProfibusMaster(e.ObjectGuid))
                {
                    if (masterInfo != null)
                    {
                        GetBusConfigConfirmation(masterInfo, e.ObjectGuid, false);
                    }
                }
            }
        }

        /// <summary>
        /// A lazy iterator, evaluated anew each time it is enumerated. It yields nothing when no
        /// masters are buffered or no primary project is open. Otherwise it compares PLC guids; for
        /// example, with two buffered masters of which only one sits under the application's PLC,
        /// exactly one info is yielded.
        /// </summary>
        IEnumerable<IDeviceManagerInfo> FindAffectedProfibusMaster(Guid applicationGuid)
        {
            if (masterGuids.DeviceGuids.Count > 0)
            {
                IProject primaryProject = APEnvironment.Engine.Projects.PrimaryProject;
                if (primaryProject != null)
                {
                    Guid currentPlcGuid = ConfigManager.GetPLCGuid(primaryProject.Handle, applicationGuid);
                    foreach (Guid guid in masterGuids.DeviceGuids)
                    {
                        if (ConfigManager.GetPLCGuid(primaryProject.Handle, guid) == currentPlcGuid)
                        {
                            yield return APEnvironment.DeviceMgr.CreateInfo(primaryProject.Handle, guid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the DownloadApplication kind of download counts, and checkBusConfig is true, so
        /// here the stored checksum is compared with the current configuration.
        /// </summary>
        void AfterApplicationDownload(object sender, OnlineEventArgs e)
        {
            OnlineDownloadEventArgs online = e as OnlineDownloadEventArgs;
            if (online != null && online.KindOf == KindOfDownloadCommand.DownloadApplication)
            {
                foreach (IDeviceManagerInfo masterInfo in FindAffectedProfibusMaster(e.GuidObject))
                {
                    if (masterInfo != null)
                    {
                        GetBusConfigConfirmation(masterInfo, e.GuidObject, true);
                    }
                }
            }
        }

        /// <summary>
        /// For each DP master connector with the boolean parameter set, this optionally detects a
        /// configuration change, prompts the user, remembers the checksum on Yes and writes the
        /// answer online. The checksum covers the whole master and not the single connector, so two
        /// such connectors mean two prompts. Callers discard the returned guid, which is the
        /// applicationGuid argument unchanged.
        /// </summary>
        Guid GetBusConfigConfirmation(IDeviceManagerInfo masterInfo, Guid applicationGuid, bool checkBusConfig)
        {
            foreach (IConnector connector in masterInfo.FindConnectors(ModuleTypeIds.DpMaster))
            {
                Util.ParameterSetAdapter adapter = new Util.ParameterSetAdapter(connector.HostParameterSet as IParameterSet2);
                if ((bool)adapter.ReadBool(2147483650L))
                {
                    bool busConfigChanged = false;
                    string checksumValue = string.Empty;
                    if (checkBusConfig)
                    {
                        byte[] checksum = CreateConfigChecksum(masterInfo);
                        StringBuilder sb = new StringBuilder();
                        foreach (byte b in checksum)
                        {
                            // Each byte becomes two upper-case hex digits, so the 16-byte MD5
                            // digest becomes a 32-character string; bytes 0x0A and 0xFF give
                            // "0AFF".
                            sb.AppendFormat("{0:X2}", b);
                        }
                        checksumValue = sb.ToString();
                        // With no stored checksum for this master, as on its first download since
                        // a project switch, busConfigChanged stays false and the plain message is
                        // used.
                        if (_onlineConfigChecksums.ContainsKey(masterInfo.ObjectGuid))
                        {
                            busConfigChanged = _onlineConfigChecksums[masterInfo.ObjectGuid] != checksumValue;
                        }
                    }
                    string deviceName = masterInfo.Object.MetaObject.Name;
                    bool init = GetUserConfirmation(busConfigChanged, deviceName);

                    // set checksum
                    if (init)
                    {
                        // On the reset path checkBusConfig was false and checksumValue is still
                        // empty, so the checksum is computed only after the user agreed.
                        if (string.IsNullOrEmpty(checksumValue))
                        {
                            byte[] checksum = CreateConfigChecksum(masterInfo);
                            StringBuilder sb = new StringBuilder();
                            foreach (byte b in checksum)
                            {
                                sb.AppendFormat("{0:X2}", b);
                            }
                            checksumValue = sb.ToString();
                        }
                        // The checksum is stored only when the user answered Yes. After a No the
                        // previous value remains, so the next download compares against the last
                        // confirmed configuration.
                        _onlineConfigChecksums[masterInfo.ObjectGuid] = checksumValue;
                    }

                    // The answer goes to the host parameter with this id. If it is missing or not
                    // an IDataElement2, nothing is written online, though a Yes has already
                    // updated the stored checksum.
                    IDataElement2 param = connector.HostParameterSet.GetParameter(2147483651L) as IDataElement2;
                    if (param != null)
                    {
                        ConfirmOnline(applicationGuid, param, init);
                    }
                }
            }
            return applicationGuid;
        }

        /// <summary>
        /// No is both the starting value and the prompt's default, so the result is true only for
        /// an explicit Yes. Each of the two messages passes its own identifier string as the last
        /// argument.
        /// </summary>
        static bool GetUserConfirmation(bool busConfigChanged, string deviceName)
        {
            PromptResult promptResult = PromptResult.No;
            if (busConfigChanged)
            {
                string message = string.Format(Strings.ConfirmBusInit_ConfigChanged, deviceName);
                promptResult = APEnvironment.MessageService.Prompt(
                    message,
                    PromptChoice.YesNo,
                    PromptResult.No,
                    "ConfirmBusInit_ConfigChanged");
            }
            else
            {
                string message = string.Format(Strings.ComfirmBusInit, deviceName);
                promptResult = APEnvironment.MessageService.Prompt(
                    message,
                    PromptChoice.YesNo,
                    PromptResult.No,
                    "ConfirmBusInit");
            }

            return promptResult == PromptResult.Yes;
        }

        /// <summary>
        /// Writes initBus to the variable behind param through the application's online device.
        /// wasConnected starts as true and takes the device's state before the write, so the
        /// finally block disconnects only a connection made during this call and never one that was
        /// already open. Failures are reported to the user rather than thrown.
        /// </summary>
        void ConfirmOnline(Guid appGuid, IDataElement2 param, bool initBus)
        {
            IOnlineDevice2 onlineDevice = null;
            bool wasConnected = true;
            try
            {

                // Connection to the application's device object
                onlineDevice = APEnvironment.OnlineMgr.GetApplication(appGuid).OnlineDevice as IOnlineDevice2;
                if (onlineDevice != null)
                    wasConnected = onlineDevice.IsConnected;
                if (param != null && param.CanWatch)
                {
                    // write via feedback variable
                    IOnlineVarRef varRef = param.CreateWatch();
                    // The value is only staged on the watch reference. WriteVariables then sends
                    // the device's whole PreparedVarRefs collection, and the reference is released
                    // after the write.
                    varRef.PreparedValue = initBus;
                    // write the value
                    onlineDevice.WriteVariables(onlineDevice.PreparedVarRefs);
                    varRef.Release();
                }
                return;
            }
            catch (OnlineManagerException ex)
            {
                // Connection problems from the online manager get their own message; every other
                // exception falls through to the generic error below.
                APEnvironment.MessageService.Error(
                    string.Format(Strings.ErrorDeviceConnection, ex.Message),
                    "ErrorConnectDevice");
                return;
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(string.Format(Strings.UnexpectedError, ex.Message), "Exception");
                return;
            }
            finally
            {
                // A connection opened during this write is closed again. Errors during
                // disconnect are ignored so they do not hide the outcome reported above.
                try
                {
                    if (onlineDevice != null && !wasConnected && onlineDevice.IsConnected)
                    {
                        onlineDevice.Disconnect();
                    }
                }
                catch (Exception)
                { }
            }
        }

        #endregion

        #region Online Config Checksum

        /// <summary>
        /// Holds one hex checksum string per master object guid, the value last confirmed by the
        /// user. OnPrimaryProjectSwitched clears it, and logout leaves it as it is.
        /// </summary>
        Dictionary<Guid, string> _onlineConfigChecksums = new Dictionary<Guid, string>();

        #endregion

        #region Compile Handling
        
        /// <summary>
        /// The application of the most recent compile, used as the message key for clearing and
        /// adding messages.
        /// </summary>
        private Guid applicationGuid = Guid.Empty;
        readonly List<CompileError> compileErrors = new List<CompileError>();
        /// <summary>
        /// Validation runs only when the device manager also provides IDeviceManagerMessageStorage.
        /// Earlier messages from this controller for the application are removed first, so a
        /// compile without errors leaves none behind. CheckMasterData then runs for each master
        /// under the compiled application's PLC, and each error is stored under the application,
        /// its master and this controller's type guid. Exceptions are shown as an error message and
        /// do not reach the compile.
        /// </summary>
        private void OnCompile(object sender, CompileEventArgs e)
        {
            try
            {
                gsdBuffer.Clear();
                IProject project = APEnvironment.Engine.Projects.PrimaryProject;
                if (project != null)
                {
                    Guid plcGuid = ConfigManager.GetPLCGuid(project.Handle, e.ApplicationGuid);

                    IDeviceManagerMessageStorage deviceManagerMessageStorage =
                        APEnvironment.DeviceMgr as IDeviceManagerMessageStorage;
                    if (deviceManagerMessageStorage != null)
                    {
                        applicationGuid = e.ApplicationGuid;
                        deviceManagerMessageStorage.ClearMessages(
                            applicationGuid,
                            APEnvironment.ProfibusConfigControllerTypeGuid);
                        compileErrors.Clear();

                        ProfibusUtil util = new ProfibusUtil(gsdBuffer);

                        compileErrors.Clear();
                        foreach (Guid masterGuid in masterGuids.DeviceGuids)
                        {
                            if (ConfigManager.GetPLCGuid(project.Handle, masterGuid) == plcGuid)
                                compileErrors.AddRange(util.CheckMasterData(project.Handle, masterGuid));
                        }
                        foreach (CompileError error in compileErrors)
                        {
                            deviceManagerMessageStorage.AddMessage(
                                applicationGuid,
                                error.MasterGuid,
                                APEnvironment.ProfibusConfigControllerTypeGuid,
                                error);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                APEnvironment.MessageService.Error("Error validating config: " + ex.Message, "ErrorValidateConfig");
            }
        }


        /// <summary>
        /// Hashes the bus configuration in a fixed order: first the SDO bus data of each DP master
        /// connector that has the master parameter set, then for each slave its communication SDO
        /// data and user parameter data, followed by each module's user and F parameters when
        /// present and its I/O configuration. BinaryWriter.Write(byte[]) writes the raw bytes
        /// without a length prefix. Any change in content or order changes the hash.
        /// </summary>
        private byte[] CreateConfigChecksum(IDeviceManagerInfo masterInfo)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                foreach (IConnector connector in masterInfo.FindConnectors(ModuleTypeIds.DpMaster))
                {
                    if (!connector.HostParameterSet.Contains(MasterParams.MasterPrmSet.Id))
                        continue;
                    DPBusParameterSet masterParameters = new DPBusParameterSet();
                    masterParameters.Load(connector);

                    byte[] busParamter = PELTELOR.ElreVia.DeviceEditorProfibus.ModularDevice.SDOBuilder.CreateSdoData(masterParameters);
                    bw.Write(busParamter);
                }

                ProfibusData profibusData = new ProfibusData();
                // Slaves are loaded with true for the second argument, the same flag the plug
                // handler marks as loading connector contents, so their parameter and module data
                // are present for hashing.
                foreach (SlaveConfig slave in profibusData.LoadSlaves(masterInfo.Object as IDeviceObject, true))
                {
                    // write slave parameters
                    byte[] com = PELTELOR.ElreVia.DeviceEditorProfibus.ModularDevice.SDOBuilder.CreateSdoData(slave.comParameters);
                    bw.Write(com);
                    bw.Write(slave.slavePrmData.userPrmData);

                    // write module parameters
                    foreach (ModuleDevice moduleDevice in slave.modules)
                    {
                        ModuleConfig module = moduleDevice.module;
                        if (module.userParam != null)
                            bw.Write(module.userParam);

                        if (module.fParam != null)
                            bw.Write(module.fParam);

                        bw.Write(module.ioConfig);
                    }
                }

                // Flushing before ToArray makes sure every written byte is in the memory stream
                // when it is hashed.
                bw.Flush();

                return MD5.Create().ComputeHash(ms.ToArray());
            }
        }

        #endregion

        private void OnDevicePlugging(object sender, DeviceCancelEventArgs e)
        {
            if (PrimaryProjectHandle != e.ProjectHandle)
                return;

            string oldname = e.DeviceIdentification;
        }

        /// <summary>
        /// When a plugged device has a module child connector, its parent is loaded as a slave
        /// configuration and its parameter structure flag is updated if CheckAdjustPrmStructureBit
        /// reports a needed change. Nothing happens for other projects or when no masters are
        /// buffered, and any exception is swallowed without a message.
        /// </summary>
        private void OnDevicePlugged(object sender, DeviceEventArgs e)
        {
            try
            {
                if (PrimaryProjectHandle != e.ProjectHandle)
                    return;

                if (masterGuids.DeviceGuids.Count <= 0)
                    return;

                IDeviceManagerInfo info = APEnvironment.DeviceMgr.CreateInfo(e.ProjectHandle, e.ObjectGuid);
                if (ConfigManager.GetModuleChildConnector(info) != null)
                {
                    ProfibusData data = new ProfibusData();
                    Guid parentGuid = info.Object.MetaObject.ParentObjectGuid;
                    IDeviceManagerInfo parentInfo = APEnvironment.DeviceMgr.CreateInfo(e.ProjectHandle, parentGuid);
                    SlaveConfig slaveConfig = data.LoadSlaveConfig(parentInfo, true /*load connector contents */);
                    if (slaveConfig != null)
                    {
                        bool prmStructure = false;
                        if (CheckAdjustPrmStructureBit(slaveConfig, out prmStructure))
                        {
                            data.UpdateSlavePrmStruct(e.ProjectHandle, parentGuid, prmStructure);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves the Changed subscription from the old project structure to the new one, which is
        /// looked up through PrimaryProjectHandle. When newProject is null only the unsubscribe
        /// happens, and the stored checksums are kept.
        /// </summary>
        void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {            
            if (ps != null)
            {
                ps.Changed -= new EventHandler<PSChangedEventArgs>(ProjectChanged);
                ps = null;
            }

            if (newProject != null)
            {
                ps = APEnvironment.ObjectMgr.GetProjectStructure(PrimaryProjectHandle);
                ps.Changed += new EventHandler<PSChangedEventArgs>(ProjectChanged);
                _onlineConfigChecksums.Clear();
            }
        }

        /// <summary>
        /// Changes made during processing, such as writing parameters or initializing slaves, can
        /// raise Changed again. The inConfigUpdate flag makes those nested calls return at once,
        /// and the finally block clears it on every path, including the early return when no
        /// masters exist.
        /// </summary>
        void ProjectChanged(object sender, PSChangedEventArgs e)
        {
            if (inConfigUpdate)
                return;

            inConfigUpdate = true;
            try
            {
                // check if we have a master at all
                if (MasterGuids == null || MasterGuids.DeviceGuids.Count <= 0)
                    return;

                // The inner filter keeps Insert, Remove and Replace changes on device objects or
                // explicit connectors. The outer filter keeps only those for which FindChanges
                // with IgnoreChildren, for the same node and action, returns an empty array.
                IPSChange[] changes = Array.FindAll(Array.FindAll(e.Changes, match  => ((match.Action == PSChangeAction.Insert ||
                                                                     match.Action == PSChangeAction.Remove ||
                                                                     match.Action == PSChangeAction.Replace)
                                                                    && (typeof(IDeviceObject).IsAssignableFrom(match.AffectedNode.ObjectType)
                                                                        || typeof(_3S.ElreVia.DeviceObject.IExplicitConnector).IsAssignableFrom(match.AffectedNode.ObjectType)))),
                                                          match  => e.FindChanges(match.AffectedNode, FindChangesFlags.IgnoreChildren, match.Action).Length == 0);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                ProcessChanges(changes);

                stopwatch.Stop();
                // The elapsed time goes only to debug output and does not affect processing.
                Debug.WriteLine("update-config-time: " + stopwatch.ElapsedMilliseconds);
            }
            catch (Exception exception)
            {
                APEnvironment.MessageService.Error("Error adjusting config: " + exception.Message, "ErrorUpdateConfig");
            }
            finally
            {
                inConfigUpdate = false;
            }
        }

        /// <summary>
        /// Process changes related to slaves, e.g. setting default station address
        /// </summary>
        /// <param name="changes">PS changes reported</param>
        private void ProcessChanges(IPSChange[] changes)
        {
            // Works in phases. It sorts changes into inserted slaves, replaced slaves and parents
            // of changed modules, collects the station addresses already in use, initializes each
            // uninitialized inserted slave with a free address, raises the master's highest
            // station address if needed, and finally adjusts the structure bit of the affected
            // module parents. Remove actions on slaves themselves are not collected.
            Dictionary<Guid, IDeviceObject> insertedSlaves = new Dictionary<Guid, IDeviceObject>();
            Dictionary<Guid, IDeviceObject> removedSlaves = new Dictionary<Guid, IDeviceObject>();
            List<Guid> removedModules = new List<Guid>();

            IProject project = APEnvironment.Engine.Projects.PrimaryProject;
            IDeviceManagerInfo masterInfo = null;
            uint defaultWatchdogTimeout = 0;
            foreach (IPSChange change in changes)
            {
                // Changes without a node, without a primary project or from another project are
                // skipped. When project is null every change is skipped, so the later code that
                // reads project.Handle never runs.
                if ((change.AffectedNode == null) || (project == null) || (change.AffectedNode.ProjectHandle != project.Handle))
                    continue;

                IObject affectedObject = change.AffectedNode.GetObject(false);
                if (affectedObject is IDeviceObject)
                {
                    IDeviceObject deviceObject = affectedObject as IDeviceObject;

                    // check slave 
                    if (deviceObject.DeviceIdentification.Type != 33)
                        continue;

                    // Devices whose identification is not a module identification count as slaves,
                    // and only slaves with a station address parameter are recorded.
                    if (!(deviceObject.DeviceIdentification is IModuleIdentification))
                    {
                        if ((change.Action == PSChangeAction.Insert) || (change.Action == PSChangeAction.Replace))
                        {
                            foreach (IConnector connector in deviceObject.Connectors)
                            {
                                IParameter param = connector.HostParameterSet.GetParameter(SlaveParams.StationAddress.Id);
                                if (param != null)
                                {
                                    int stationAdress = (int)ParameterUtil.GetNumeric(param.Value);
                                
                                        // masterInfo is resolved once, from the parent of the
                                        // first slave connector that has a station address. Later
                                        // slaves in the same batch reuse it, and the GSD default
                                        // watchdog time found here is passed to every slave
                                        // initialized below; it stays 0 when the parent is not a
                                        // device.
                                        if (masterInfo == null)
                                        {
                                            masterInfo = APEnvironment.DeviceMgr.GetParent(connector);
                                            if (masterInfo.IsDevice)
                                            {
                                                // we have to guess the actual watchdog timeout value of the master from its GSD settings
                                                ProfibusData profibusData = new ProfibusData();
                                                defaultWatchdogTimeout = profibusData.GetDefaultWatchdogTime(masterInfo.Object as IDeviceObject);
                                            }
                                        }
                                    

                                    if (change.Action == PSChangeAction.Insert)
                                    {
                                        // slave was added
                                        insertedSlaves[change.AffectedNode.ObjectGuid] = deviceObject;
                                    }
                                    else if (change.Action == PSChangeAction.Replace)
                                    {
                                        // slave was changed
                                        removedSlaves[change.AffectedNode.ObjectGuid] = deviceObject;
                                    }
                                    // use first connector found to read station address
                                    break;
                                }
                            }
                        
                        }
                    }
                    else
                    {
                        // Any change on a module, whatever its action, queues its parent slave.
                        // The list holds each parent once, however many of its modules changed.
                        Guid parentGuid = deviceObject.MetaObject.ParentObjectGuid;
                        if (!removedModules.Contains(parentGuid))
                            removedModules.Add(parentGuid);
                    }
                }
            }

            // Addresses are gathered only when something was inserted. Otherwise the list starts
            // empty and holds only the addresses of replaced slaves.
            List<int> stationAdresses = new List<int>();

            if (insertedSlaves.Count > 0)
            {
                ProfibusData data = new ProfibusData();
                if (masterInfo != null)
                {
                    foreach (IConnector masterConnector in masterInfo.FindConnectors(ModuleTypeIds.DpMaster))
                    {
                        if (!masterConnector.HostParameterSet.Contains(MasterParams.MasterPrmSet.Id))
                            continue;
                        DPBusParameterSet masterParameters = new DPBusParameterSet();
                        masterParameters.Load(masterConnector);
                        // get station address of the master
                        stationAdresses.Add((int)(masterParameters.stationAddress));
                    }
                }

                // Existing slaves are loaded without connector contents. Slaves from this batch
                // are skipped so that an inserted slave's own address does not count as already
                // taken.
                SlaveConfig[] slaves = data.LoadSlaves(masterInfo.Object as IDeviceObject, false);
                foreach (SlaveConfig slaveConfig in slaves)
                {
                    if (!insertedSlaves.ContainsKey(slaveConfig.guid))
                        stationAdresses.Add((int)(slaveConfig.comParameters.stationAddress));
                }
            }

            foreach (IDeviceObject device in insertedSlaves.Values)
            {
                try
                {
                    if (!DeviceInitStatus.CheckInitialized(device.MetaObject))
                    {
                        int stationAddress = 0;
                        // There is no break here, so the last connector with a station address
                        // decides, unlike the first-connector rule used when collecting changes.
                        foreach (IConnector connector in device.Connectors)
                        {
                            IParameter param = connector.HostParameterSet.GetParameter(SlaveParams.StationAddress.Id);
                            if (param != null)
                            {
                                stationAddress = (int)ParameterUtil.GetNumeric(param.Value);
                            }
                        }

                        int defaultStationAddress = 0;
                        // Example: addresses in use {1, 2, 5} and a new slave at 2 give a default
                        // of 3, which is added to the list; a second new slave at 2 then gets 4. A
                        // free address such as 7 is only recorded, and defaultStationAddress stays
                        // 0 for InitSlave. If every address from 1 to 255 is taken, it also stays
                        // 0.
                        if (stationAdresses.Contains(stationAddress))
                        {
                            for (int i = 1; i <= 0xff; ++i)
                            {
                                if (!stationAdresses.Contains(i))
                                {
                                    defaultStationAddress = i;
                                    // add it so that further slaves do not get the same address
                                    stationAdresses.Add(defaultStationAddress);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            stationAdresses.Add(stationAddress);
                        }

                        ProfibusData data = new ProfibusData();

                        IDeviceManagerInfo slaveInfo = APEnvironment.DeviceMgr.CreateInfo(device);
                        SlaveConfig slaveConfig = data.LoadSlaveConfig(slaveInfo, true /*load connector contents */);

                        bool prmStructure = false;
                        // The change result is ignored because InitSlave receives the computed
                        // prmStructure in any case.
                        CheckAdjustPrmStructureBit(slaveConfig, out prmStructure);

                        ProfibusUtil pUtil = new ProfibusUtil(gsdBuffer);
                        pUtil.InitSlave(device, defaultStationAddress, defaultWatchdogTimeout, prmStructure);
                    }
                }
                catch
                {
                    // A failure is reported for each slave, and the loop goes on with the next
                    // one.
                    APEnvironment.MessageService.Error("Error when initializing slave !", "ErrorInitSlave");
                }
            }

            foreach (IDeviceObject device in removedSlaves.Values)
            {
                int stationAddress = 0;
                foreach (IConnector connector in device.Connectors)
                {
                    IParameter param = connector.HostParameterSet.GetParameter(SlaveParams.StationAddress.Id);
                    if (param != null)
                    {
                        stationAddress = (int)ParameterUtil.GetNumeric(param.Value);
                        if (!stationAdresses.Contains(stationAddress))
                            stationAdresses.Add(stationAddress);
                    }
                }
            }

            // The maximum of all collected addresses, or 0 when none were collected.
            int highestStationAddress = 0;
            foreach (int stationAdress in stationAdresses)
            {
                if (stationAdress > highestStationAddress)
                    highestStationAddress = stationAdress;
            }

            if (masterInfo != null)
            {
                IDeviceObject mo = masterInfo.Object as IDeviceObject;
                if (mo != null)
                {
                    // The master's highest station address is only ever raised. Example: slave
                    // addresses {1, 4, 9} with an HSA of 7 set it to 9, while an HSA of 12 stays
                    // unchanged.
                    int hsaAdress = GetHighestStationAddress(mo);
                    if (highestStationAddress > hsaAdress)
                        UpdateHighestStationAddress(highestStationAddress, mo);
                }
            }

            // Each queued parent is reloaded with connector contents, so its modules reflect the
            // change when the structure bit is recomputed.
            foreach (Guid parentGuid in removedModules)
            {
                ProfibusData profibusData = new ProfibusData();
                IDeviceManagerInfo parentInfo = APEnvironment.DeviceMgr.CreateInfo(project.Handle, parentGuid);
                SlaveConfig slaveConfig = profibusData.LoadSlaveConfig(parentInfo, true /*load connector contents */);
                bool prmStructure = false;
                if (CheckAdjustPrmStructureBit(slaveConfig, out prmStructure))
                {
                    profibusData.UpdateSlavePrmStruct(project.Handle, parentGuid, prmStructure);
                }
            }
        }

        /// <summary>
        /// Applies only when the slave's communication flags contain SL_Structure, its user
        /// parameter data has at least 3 bytes and bit 0x08 of byte 2 of the default user parameter
        /// data is set. The wanted value is true when the user parameter data is longer than 3
        /// bytes or any module has user or F parameters; the result is true when it differs from
        /// bit 0x08 of byte 2 of the current data. Example: 3 bytes with the bit set and no module
        /// parameters give prmStructure false and a return of true. Otherwise prmStructure is false
        /// and the result is false.
        /// </summary>
        internal static bool CheckAdjustPrmStructureBit(SlaveConfig slaveConfig, out bool prmStructure)
        {
            // check structure flag if supported and if new strcture should be used
            if ((slaveConfig.comParameters.slFlag & (byte)SlaveMasterConstants.SL_Structure) > 0
                 && slaveConfig.slavePrmData.userPrmData.Length >= 3
                 && (slaveConfig.slavePrmData.defaultUserPrmData[2] & 0x08) > 0)
            {
                bool oldValue = (slaveConfig.slavePrmData.userPrmData[2] & 0x08) > 0;

                // structured parameter data is needed if there are extra user or module parameters
                bool newValue = slaveConfig.slavePrmData.userPrmData.Length > 3;
                foreach (ModuleDevice mod in slaveConfig.modules)
                {
                    if (mod.module.userParam != null)
                        newValue = true;
                    if (mod.module.fParam != null)
                        newValue = true;
                }

                prmStructure = newValue;
                return !(oldValue == newValue);
            }
            prmStructure = false;
            return false;
        }

        /// <summary>
        /// Opens the master for modification and writes the address as a decimal string into the
        /// hsa element of every connector's master parameter set. The finally block saves the
        /// object whenever it was opened for modification, even after an exception swallowed
        /// partway through.
        /// </summary>
        static void UpdateHighestStationAddress(int nStationAddress, IDeviceObject masterDevice)
        {
            // update parameter
            IMetaObject metaObject = null;
            try
            {
                metaObject = APEnvironment.ObjectMgr.GetObjectToModify(masterDevice.MetaObject);
                if ((metaObject != null) && (metaObject.Object is IDeviceObject))
                {
                    foreach (IConnector connector in (metaObject.Object as IDeviceObject).Connectors)
                    {
                        if (connector.HostParameterSet.Contains(MasterParams.MasterPrmSet.Id))
                        {
                            IParameter masterPrm = connector.HostParameterSet.GetParameter(MasterParams.MasterPrmSet.Id) as IParameter;
                            if (masterPrm != null)
                            {
                                if (masterPrm.SubElements.Contains(MasterPrmComponents.hsa.Name))
                                {
                                    IDataElement hsa = masterPrm.SubElements[MasterPrmComponents.hsa.Name] as IDataElement;
                                    if (hsa != null)
                                    {
                                        hsa.Value = nStationAddress.ToString();
                                    }
                                }
                            }    
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if ((metaObject != null) && metaObject.IsToModify)
                {
                    APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
                }
            }
        }

        /// <summary>
        /// Returns the hsa value of the last connector that has one, masked to its low byte; a
        /// value of 0x1FE gives 254. It returns 0 when no connector has the element.
        /// </summary>
        int GetHighestStationAddress(IDeviceObject masterDevice)
        {
            int hsa_tmp = 0;
            foreach (IConnector connector in masterDevice.Connectors)
            {
                if (connector.HostParameterSet.Contains(MasterParams.MasterPrmSet.Id))
                {
                    IParameter masterPrm = connector.HostParameterSet.GetParameter(MasterParams.MasterPrmSet.Id) as IParameter;
                    if (masterPrm != null)
                    {
                        if (masterPrm.SubElements.Contains(MasterPrmComponents.hsa.Name))
                        {
                            IDataElement hsa = masterPrm.SubElements[MasterPrmComponents.hsa.Name] as IDataElement;
                            if (hsa != null)
                            {
                                hsa_tmp = (int)ParameterUtil.GetNumeric(hsa.Value) & 0x000000FF;
                            }
                        }
                    }
                }

            }
            return hsa_tmp;
        }

        private void OnDevicePlugged(int projectHandle, Guid objectGuid)
        {
            if (PrimaryProjectHandle != projectHandle)
                return;

        }

        /// <summary>
        /// The primary project is read on every access, and its Handle is read without a null
        /// check.
        /// </summary>
        static int PrimaryProjectHandle
        {
            get { return APEnvironment.Engine.Projects.PrimaryProject.Handle; }
        }

        public ProfibusConfigController()
        {

        }

        #region Fields

        ConfigManager configManager;
        IDeviceManagerBuffer masterGuids;
        /// <summary>
        /// The application whose reset handler is attached: set on login, cleared on logout.
        /// </summary>
        IOnlineApplication9 _onlineApp = null;

        /// <summary>
        /// The project structure whose Changed event calls ProjectChanged; it is replaced on each
        /// primary project switch.
        /// </summary>
        IProjectStructure ps;
        bool inConfigUpdate; // only a single config-update is allowed at once.

        #endregion Fields
    }
}
