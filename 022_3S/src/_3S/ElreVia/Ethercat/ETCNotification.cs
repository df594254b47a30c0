/*
 * Keeps EtherCAT-related device data consistent as the project changes, by reacting to
 * object-manager events (adding, added, removing, renamed, modification requested, modified), to
 * compile and to project-load finished. Each handler classifies the affected object through its
 * stub and device type. It then either validates at once, or queues a device GUID with a change
 * kind through SetEndCompound. Immediate validation means the static CheckData on a master, which
 * also runs the duplicate alias and FSoE address scan and writes errors to the EtherCAT message
 * category. Queued entries are flushed by EndActions, either at once or after a running compound
 * action, undo or redo ends; the flush can rebuild the safety PDOs and copy table through
 * CalcSafetyNode. Init must run first: it hooks every event and builds the static device buffers
 * that the static helpers read.
 */
using System;
using _3S.ElreVia.Core.Components;
using System.Collections;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using System.Collections.Generic;
using System.Linq;
using CodeBase.Extensions;
using CodeBase.Helpers;
using _3S.ElreVia.PlcLogicObject;
using _3S.ElreVia.TaskConfig;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Instance fields hold the pending queue and the undo subscription. The three device buffers
    /// and the project-wide check flag are static, so every instance and every static helper shares
    /// them.
    /// </summary>
    [TypeGuid("{af23961e-774a-44a8-a64a-abc602c2d2c2}")]
    [SystemInterface("_3S.CoDeSys.Ethercat.ETCNotification")]
    public class ETCNotification
    {
        /// <summary>
        /// Flag init
        /// </summary>
        private bool _bInitialized = false;

        /// <summary>
        /// Project whose queued GUIDs EndActions processes. A value of -1 means nothing is pending,
        /// and EndActions then skips all processing.
        /// </summary>
        private int _iProjectHandle = -1;
        /// <summary>
        /// Pending devices with the kind of change to apply to each. A GUID queued twice keeps the
        /// kind it was first queued with until the queue is flushed.
        /// </summary>
        private Dictionary<Guid, EndCompoundType> _dictObjects = new Dictionary<Guid, EndCompoundType>();

        private IDeviceManager _deviceManager;
        /// <summary>
        /// Built in Init from the device manager obtained there.
        /// </summary>
        private ModularDevice.ModularDeviceManager _modularDeviceManager;
        /// <summary>
        /// These buffers are static and stay null until some instance's Init has run. An Init in a
        /// later instance replaces them for everyone.
        /// </summary>
        private static IDeviceManagerBuffer _EtcMasterBuffer;
        private static IDeviceManagerBuffer _EtcSlaveBuffer;
        private static IDeviceManagerBuffer _logicalDeviceBuffer;
        /// <summary>
        /// True only while the project-wide CheckData() loops over masters. The static per-master
        /// CheckData then does not clear messages that earlier masters in the same loop already
        /// added.
        /// </summary>
        private static bool _bCheckingAllMasters;

        /// <summary>
        /// Undo manager of the project most recently passed to SetEndCompound. EndActions
        /// unsubscribes its three events from this manager.
        /// </summary>
        private IUndoManager2 _undoMgr;
        /// <summary>
        /// True while a deferred flush is pending on undo events, or while EndActions runs directly
        /// from SetEndCompound. It blocks subscribing twice and blocks a nested direct flush.
        /// </summary>
        private bool _bUndoActive;
        /// <summary>
        /// Safety-device GUID remembered on a modification request, for the later modified event
        /// when the mapping has already changed or been cleared.
        /// </summary>
        private Guid _guidLastRequest = Guid.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public ETCNotification()
        {
            // Init needs all four system services. If any is missing now, the handler below
            // retries each time the factory creates a new system instance.
            if (CheckForObjectManager() && CheckForLanguageModelManager() && CheckForDeviceManager() && CheckForIEngine())
            { 
                Init();
            }
            else
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated += OnSystemInstanceCreated;
            }
        }

        /// <summary>
        /// Rechecks the four services on every new system instance. Once all are present it
        /// initializes and unsubscribes, so Init is not attempted again from here.
        /// </summary>
        private void OnSystemInstanceCreated(object sender, EventArgs e)
        {
            if (CheckForObjectManager() && CheckForLanguageModelManager() && CheckForDeviceManager() && CheckForIEngine())
            {
                Init();
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated;
            }
        }

        /// <summary>
        /// The four availability checks query the instance factory by the interface's full type
        /// name. All four must succeed before Init runs.
        /// </summary>
        private bool CheckForIEngine()
        {
            return ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IEngine).FullName);
        }

        private bool CheckForObjectManager()
        {
            return ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IObjectManager).FullName);
        }

        private bool CheckForLanguageModelManager()
        {
            return ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(ILanguageModelManager).FullName);
        }

        private bool CheckForDeviceManager()
        {
            return ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IDeviceManager).FullName);
        }

        private void Init()
        {
            // Both the constructor and OnSystemInstanceCreated can reach Init, so this flag keeps
            // the events from being subscribed twice.
            if (_bInitialized)
            {
                return;
            }
            _bInitialized = true;

            AP.Deps.ObjectMgr.ObjectModificationRequested += new ObjectCancelEventHandler(ObjectMgr_ObjectModificationRequested);
            AP.Deps.ObjectMgr.ObjectModified += OnObjectModified;
            AP.Deps.ObjectMgr.ObjectAdded += ObjectMgr_ObjectAdded;
            AP.Deps.ObjectMgr.ObjectRemoving += ObjectMgr_ObjectRemoving;
            AP.Deps.ObjectMgr.ObjectAdding += ObjectMgr_ObjectAdding;

            // ObjectAdded has two handlers. ObjectMgr_ObjectAdded covers task configuration,
            // module and manual-config checks. OnObjectAdded covers masters and the slave data
            // check.
            AP.Deps.ObjectMgr.ObjectAdded += OnObjectAdded;
            AP.Deps.ObjectMgr.ObjectRenamed += ObjectMgr_ObjectRenamed;
            
            // Check compile time
            AP.Deps.LanguageModelMgr.BeforeCompile += new CompileEventHandler(OnCompile);

            // Check project load
            AP.Deps.ObjectMgr.ProjectLoadFinished += ETCNotification_ProjectLoadFinished;
            
            // The device manager has to exist before the buffers, because each buffer below is
            // created from it with a predicate that decides which devices belong.
            _deviceManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceManager>();
            _modularDeviceManager = new ModularDevice.ModularDeviceManager(_deviceManager);

            // Device Buffer base Predicate
            _EtcMasterBuffer = _deviceManager.CreateDeviceBuffer(new Predicate<IDeviceManagerInfo>(IsMaster));
            _EtcSlaveBuffer = _deviceManager.CreateDeviceBuffer(new Predicate<IDeviceManagerInfo>(IsSlave));
            _logicalDeviceBuffer = _deviceManager.CreateDeviceBuffer(new Predicate<IDeviceManagerInfo>(IsLogicalDevice));
        }

        internal static IDeviceManagerBuffer MasterBuffer
        {
            get { return _EtcMasterBuffer; }
        }  

        /// <summary>
        /// A device counts as a master when it has at least one parent-role connector of
        /// MASTER_TYPE.
        /// </summary>
        private bool IsMaster(IDeviceManagerInfo deviceInfo)
        {
            return deviceInfo.FindConnectors(ETCConstants.MASTER_TYPE, ConnectorRole.Parent).Count > 0;
        }

        internal static IDeviceManagerBuffer SlaveBuffer
        {
            get { return _EtcSlaveBuffer; }
        }

        /// <summary>
        /// A device counts as a slave when it has a SLAVE_TYPE connector in either the parent or
        /// the child role.
        /// </summary>
        private bool IsSlave(IDeviceManagerInfo deviceInfo)
        {
            return deviceInfo.FindConnectors(ETCConstants.SLAVE_TYPE, ConnectorRole.Parent).Count > 0
                || deviceInfo.FindConnectors(ETCConstants.SLAVE_TYPE, ConnectorRole.Child).Count > 0;
        }

        internal static IDeviceManagerBuffer LogicalDevices
        {
            get { return _logicalDeviceBuffer; }
        }

        /// <summary>
        /// Reads the full object to test the logical flag. A device whose object is not an
        /// ILogicalDevice, or whose IsLogical is false, is not selected.
        /// </summary>
        private bool IsLogicalDevice(IDeviceManagerInfo deviceInfo)
        {
            IMetaObject parentMetaObject = AP.Deps.ObjectMgr.GetObjectToRead(deviceInfo.ProjectHandle, deviceInfo.ObjectGuid);
            if (parentMetaObject.Object is ILogicalDevice && (parentMetaObject.Object as ILogicalDevice).IsLogical)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queues a device for EndActions and decides when the queue is flushed. During a compound
        /// action, undo or redo, the flush is deferred until the undo manager reports the end.
        /// Otherwise it runs immediately. Example: adding a master outside any compound action
        /// flushes at once. Three additions inside one compound action accumulate in _dictObjects
        /// and are processed together in one flush.
        /// </summary>
        private void SetEndCompound(int iProjectHandle, Guid ObjectGuid, EndCompoundType compoundType)
        {
            // Handle and undo manager are overwritten on every call, so EndActions reads queued
            // objects from the project passed last.
            _undoMgr = AP.Deps.ObjectMgr.GetUndoManager(iProjectHandle) as IUndoManager2;
            _iProjectHandle = iProjectHandle;
            if (!(_dictObjects.ContainsKey(ObjectGuid)))
                _dictObjects.Add(ObjectGuid, compoundType);

            if (_undoMgr != null)
            {
                if (_undoMgr.InCompoundAction || _undoMgr.InRedo || _undoMgr.InUndo)
                {
                    // Subscribes only on the first deferral. Further calls during the same
                    // compound action only add to the queue.
                    if (!_bUndoActive)
                    {
                        _undoMgr.AfterEndCompoundAction += _undoMgr_AfterEndCompoundAction;
                        _undoMgr.ActionUndone += _undoMgr_ActionUndone;
                        _undoMgr.ActionRedone += _undoMgr_ActionRedone;
                    }
                    _bUndoActive = true;
                    return;
                }
            }

            // When _bUndoActive is already set, a deferred or running flush exists. The entry
            // stays queued for that flush or the next one instead of starting a nested flush.
            if (!_bUndoActive)
            {
                _bUndoActive = true;
                try
                {
                    EndActions();
                }
                finally
                {
                    // The reset sits in finally, so an exception leaving EndActions cannot leave
                    // later direct flushes blocked.
                    _bUndoActive = false;
                }
            }
        }

        /// <summary>
        /// Runs the project-wide master check only when the loaded project is the primary project.
        /// Loads of any other project are ignored.
        /// </summary>
        private void ETCNotification_ProjectLoadFinished(object sender, ProjectLoadFinishedEventArgs e)
        {
            if (AP.Deps.Engine.Projects.PrimaryProject == null)
                return;

            if (e.ProjectHandle != AP.Deps.Engine.Projects.PrimaryProject.Handle)
                return;

            CheckData();
        }

        /// <summary>
        /// All three undo events mark the end of a deferral and flush the queue. EndActions
        /// unsubscribes all three, so each deferral leads to one flush.
        /// </summary>
        private void _undoMgr_AfterEndCompoundAction(object sender, EventArgs e)
        {
            EndActions();
        }

        private void _undoMgr_ActionUndone(object sender, UndoEventArgs e)
        {
            EndActions();
        }

        private void _undoMgr_ActionRedone(object sender, UndoEventArgs e)
        {
            EndActions();
        }

        /// <summary>
        /// Handles two kinds of entry. MasterChange entries for master devices run the task-config
        /// check of a new ETCGlobalVariable. LogicalDeviceChange entries recalculate safety PDOs
        /// through CalcSafetyNode. Entries of other kinds, such as ModularChange, match no case and
        /// are dropped from the queue. Any exception in processing is caught, so the reset and
        /// unsubscription below still happen.
        /// </summary>
        private void EndActions()
        {
            try
            {
                if (_iProjectHandle != -1 && _dictObjects.Count > 0)
                {
                    // Copies the queue and clears it before processing. Events raised during
                    // processing, such as the save in CalcSafetyNode, can queue new entries. Those
                    // land in the cleared queue for a later flush instead of altering the
                    // collection being enumerated.
                    Dictionary<Guid, EndCompoundType> m_dict = new Dictionary<Guid, EndCompoundType>();
                    foreach (KeyValuePair<Guid, EndCompoundType> element in _dictObjects)
                    {
                        m_dict.Add(element.Key, element.Value);
                    }
                    _dictObjects.Clear();

                    foreach (KeyValuePair<Guid, EndCompoundType> element in m_dict)
                    {
                        Guid guid = element.Key;
                        // Objects deleted since they were queued are skipped.
                        if (AP.Deps.ObjectMgr.ExistsObject(_iProjectHandle, guid))
                        {
                            IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(_iProjectHandle, guid);
                            if (metaObject != null && typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
                            {
                                switch (element.Value)
                                {
                                    case EndCompoundType.MasterChange:
                                        {
                                            IDeviceObject deviceObj = (IDeviceObject)metaObject.Object;
                                            // continue moves on to the next queued entry, not just
                                            // out of the switch. A MasterChange entry for a
                                            // non-master device therefore does nothing.
                                            if (deviceObj.DeviceIdentification.Type != ETCConstants.MASTER_TYPE)
                                                continue;

                                            // GVL_ETC goes manual config
                                            var etcGV = new ETCGlobalVariable();
                                            etcGV.CheckTaskconfig(true);

                                            foreach (IConnector connector in deviceObj.Connectors)
                                            {
                                                IParameter parameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG);
                                                if (parameter != null)
                                                {
                                                    int iFlags;
                                                    int.TryParse(parameter.Value, out iFlags);
                                                }                                            
                                            }
                                        }
                                        break;
                                    case EndCompoundType.LogicalDeviceChange:
                                        {
                                            CalcSafetyNode(_iProjectHandle, guid);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch  
            {
            }

            // Ends the deferral by resetting the handle and the flag. The next SetEndCompound
            // either flushes directly or subscribes again.
            if (_bUndoActive)
            {
                _iProjectHandle = -1;
                _bUndoActive = false;
            }

            // Unsubscribes on every flush, including direct ones, so the next deferral in
            // SetEndCompound starts from a fresh subscription.
            if (_undoMgr != null)
            {
                _undoMgr.AfterEndCompoundAction -= _undoMgr_AfterEndCompoundAction;
                _undoMgr.ActionUndone -= _undoMgr_ActionUndone;
                _undoMgr.ActionRedone -= _undoMgr_ActionRedone;
            }
        }

        /// <summary>
        /// A rename goes through the same module check as add and remove, so the module's parent is
        /// queued again.
        /// </summary>
        private void ObjectMgr_ObjectRenamed(object sender, ObjectRenamedEventArgs e)
        {
            CheckModuleChange(e.ProjectHandle, e.ObjectGuid);
        }

        /// <summary>
        /// Queues the parent of a module device as ModularChange. CheckDeviceProperties first
        /// screens the stub against MODULE_TYPE and can clear bMeasure. Only a flag still true
        /// leads to reading the object and confirming its identification type.
        /// </summary>
        private void CheckModuleChange(int nProjectHandle, Guid ObjectGuid)
        {
            if (AP.Deps.ObjectMgr.ExistsObject(nProjectHandle, ObjectGuid))
            {
                IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, ObjectGuid);
                if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
                {
                    bool bMeasure = true;
                    ETCHelper.CheckDeviceProperties(metaObjectStub, ref bMeasure, ETCConstants.MODULE_TYPE);
                    if (bMeasure)
                    {
                        IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, ObjectGuid);
                        if (metaObject != null && typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
                        {
                            IDeviceObject deviceObj = (IDeviceObject)metaObject.Object;
                            if (deviceObj.DeviceIdentification.Type == ETCConstants.MODULE_TYPE)
                                SetEndCompound(nProjectHandle, metaObject.ParentObjectGuid, EndCompoundType.ModularChange);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For an object that passes slave screening, finds its master connector and queues the
        /// master's device as MasterChange, provided the master's autoconfig flags have bit 0
        /// clear.
        /// </summary>
        private void CheckManualConfig(int nProjectHandle, Guid ObjectGuid)
        {
            if (AP.Deps.ObjectMgr.ExistsObject(nProjectHandle, ObjectGuid))
            {
                IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, ObjectGuid);
                if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
                {
                    bool bAutoConfig = true;
                    ETCHelper.CheckDeviceProperties(metaObjectStub, ref bAutoConfig, ETCConstants.SLAVE_TYPE);
                    if (bAutoConfig)
                    {
                        IConnector master = ETCHelper.GetConnectorMaster(ObjectGuid, nProjectHandle);
                        if (master != null && master.ModuleType == ETCConstants.MASTER_TYPE)
                        {
                            IParameter parameter = master.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG);
                            if (parameter != null)
                            {
                                int iFlags;
                                int.TryParse(parameter.Value, out iFlags);
                                // Only bit 0 is tested. Example: "2" gives 2 & 1 = 0, so the
                                // master is queued. "3" gives 1, so nothing is queued. An
                                // unparsable value makes TryParse yield 0, so the master is
                                // queued.
                                if ((iFlags & 0x01) == 0)
                                    SetEndCompound(nProjectHandle, master.GetDeviceObject().MetaObject.ObjectGuid, EndCompoundType.MasterChange);
                            }
                        }
                    }
                }
            }                        
        }

        /// <summary>
        /// Runs before a new object is added. For a physical logical device of SLAVE_TYPE with at
        /// least one mapped device, MappingPossible is switched on if it was off. Nothing else is
        /// changed.
        /// </summary>
        private void ObjectMgr_ObjectAdding(object sender, ObjectAddingEventArgs e)
        {
            if (e.Object is ILogicalDevice2)
            {
                ILogicalDevice2 logical = e.Object as ILogicalDevice2;
                IDeviceObject2 device = logical as IDeviceObject2;
                if (device.DeviceIdentification.Type == ETCConstants.SLAVE_TYPE && logical.IsPhysical
                    && logical.MappedDevices.Count > 0 && !logical.MappingPossible)
                {
                    logical.MappingPossible = true;
                }
            }
        }

        /// <summary>
        /// Lazily yields direct sub-objects whose stub type implements IExplicitConnector. The full
        /// object is read only after its stub type matches, and deeper descendants are not visited.
        /// As an iterator, nothing runs until enumeration starts.
        /// </summary>
        public static IEnumerable<IExplicitConnector> GetExplicitConnectors(IDeviceObject device)
        {
            var projectHandle = device.MetaObject.ProjectHandle;
            var explicitConType = typeof(IExplicitConnector);
            foreach (var objectGuid in device.MetaObject.SubObjectGuids)
            {
                var metaStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
                if (explicitConType.IsAssignableFrom(metaStub.ObjectType))
                {
                    yield return AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectGuid).Object as IExplicitConnector;
                }
            }
        }

        /// <summary>
        /// A newly added task configuration triggers the task-config check of a new
        /// ETCGlobalVariable. Every added object then goes through the module and manual-config
        /// checks.
        /// </summary>
        private void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(ITaskConfigObject).IsAssignableFrom(metaObjectStub.ObjectType))
            {
                var etcGV = new ETCGlobalVariable();
                etcGV.CheckTaskconfig(true);
            }            
            CheckModuleChange(e.ProjectHandle, e.ObjectGuid);
            CheckManualConfig(e.ProjectHandle, e.ObjectGuid);
        }

        /// <summary>
        /// Same module and manual-config checks as on add, plus the safety check in its queueing
        /// form. Each of these checks tests ExistsObject first, so it acts only while the object
        /// can still be found.
        /// </summary>
        private void ObjectMgr_ObjectRemoving(object sender, ObjectCancelEventArgs e)
        {
            CheckModuleChange(e.ProjectHandle, e.ObjectGuid);
            CheckManualConfig(e.ProjectHandle, e.ObjectGuid);
            CheckSafetyChange(e.ProjectHandle, e.ObjectGuid, false);
        }

        /// <summary>
        /// Pads one direction's PDO list to the group alignment. It sums the entry sizes of every
        /// item of the given type. If the total is not a multiple of uiAlignment*8, it appends a
        /// fixed, unnamed item with one entry of the missing size. Example: alignment 2 gives 16. A
        /// total of 20 leaves 20 % 16 = 4, so a padding entry of 12 is added, bringing the sum to
        /// 32.
        /// </summary>
        private void DoAlignmentType(PDOTYPE type, ArrayList arModulePdoItems, ModulePdoGroup pdoGroup)
        {
            uint uiPDOSize = 0;
            int iExpectedSM = -1;
            foreach (PDOITEM pdoItem in arModulePdoItems)
            {
                if (pdoItem.Type == type)
                {
                    // The padding item takes the sync manager of the last matching item. With no
                    // matching item it stays -1.
                    iExpectedSM = pdoItem.iSm;
                    foreach (PDOITEMENTRY pdoEntry in pdoItem.Entry)
                    {
                        uiPDOSize += pdoEntry.uiSize;
                    }
                }
            }

            uint uiAlign = pdoGroup.uiAlignment;
            // An alignment of 0 adds no padding, which also keeps the modulo below from dividing
            // by zero.
            if (uiAlign != 0)
            {
                if ((uiPDOSize % (uiAlign * 8)) != 0)
                {
                    //INSERTION of EMPTY ENTRY for ALIGNMENT
                    PDOITEM emptyPdoItem = new PDOITEM();
                    emptyPdoItem.Type = type;
                    if (type == PDOTYPE.RX)
                        emptyPdoItem.uiIndex = pdoGroup.usRxPdo;
                    else
                        emptyPdoItem.uiIndex = pdoGroup.usTxPdo;
                    PDOITEMENTRY emptyPdoEntry = new PDOITEMENTRY();
                    // Fills exactly the remainder, so the padded total is the next multiple of the
                    // alignment. A total that is already a multiple gets no item.
                    emptyPdoEntry.uiSize = (uiAlign * 8) - (uiPDOSize % (uiAlign * 8));
                    emptyPdoEntry.sName = "";
                    emptyPdoEntry.sDataType = "";
                    emptyPdoItem.Entry.Add(emptyPdoEntry);
                    emptyPdoItem.iSm = iExpectedSM;
                    emptyPdoItem.iExpectedSm = iExpectedSM;
                    emptyPdoItem.bFixed = true;
                    emptyPdoItem.sName = "";
                    emptyPdoItem.iPdoEntryCount = 1;
                    arModulePdoItems.Add(emptyPdoItem);
                }
            }
        }

        /// <summary>
        /// RX is padded before TX. Each direction sums only its own type, so RX padding never
        /// changes the TX total.
        /// </summary>
        private void DoGroupAligment(ModulePdoGroup pdoGroup, ArrayList arModulePdoItems)
        {
            DoAlignmentType(PDOTYPE.RX, arModulePdoItems, pdoGroup);
            DoAlignmentType(PDOTYPE.TX, arModulePdoItems, pdoGroup);
        }

        /// <summary>
        /// For a slave device with no editor open on it, runs the slave editor page's data check.
        /// When any open editor shows this object, the check is skipped.
        /// </summary>
        private void CheckData(int iProjectHandle, Guid ObjectGuid)
        {
            IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(iProjectHandle, ObjectGuid);
            if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
            {
                bool bMeasure = true;
                ETCHelper.CheckDeviceProperties(metaObjectStub, ref bMeasure, ETCConstants.SLAVE_TYPE);
                if (bMeasure)
                {
                    IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(iProjectHandle, ObjectGuid);
                    if (metaObject != null && typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
                    {
                        IDeviceObject deviceObj = (IDeviceObject)metaObject.Object;
                        if (deviceObj.DeviceIdentification.Type == ETCConstants.SLAVE_TYPE)
                        {
                            bool bViews = false;
                            // Scans every open editor. One editor on the same GUID is enough to
                            // skip the check.
                            foreach (IEditor editor in AP.Deps.Engine.EditorManager.GetEditors())
                            {
                                if (editor.ObjectGuid == ObjectGuid)
                                    bViews = true;
                            }
                            
                            if (!bViews)
                            {
                                var editorPage = new EthercatSlaveEditorPage();
                                editorPage.CheckData(ObjectGuid, iProjectHandle);
                            }
                        }
                    }
                }
            }                        
        }

        /// <summary>
        /// Before each compile, puts a new ETCGlobalVariable built for the compiled application's
        /// GUID into the language model manager.
        /// </summary>
        private void OnCompile(object sender, CompileEventArgs e)
        {
            AP.Deps.LanguageModelMgr.PutLanguageModel(new ETCGlobalVariable(e.ApplicationGuid), true);
        }

        /// <summary>
        /// A newly added master is queued as MasterChange. Every added object, master or not, also
        /// goes through the slave data check of CheckData(int, Guid).
        /// </summary>
        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
            {
                bool bMeasure = true;
                ETCHelper.CheckDeviceProperties(metaObjectStub, ref bMeasure, ETCConstants.MASTER_TYPE);
                if (bMeasure)
                {
                    IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
                    if (metaObject != null && typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
                    {
                        IDeviceObject deviceObj = (IDeviceObject)metaObject.Object;
                        if (deviceObj.DeviceIdentification.Type == ETCConstants.MASTER_TYPE)
                            SetEndCompound(e.ProjectHandle, e.ObjectGuid, EndCompoundType.MasterChange);
                    }
                }
            }
            CheckData(e.ProjectHandle, e.ObjectGuid);
        }

        /// <summary>
        /// Validates one master and refreshes its messages. It reads autoconfig, the two MAC words,
        /// the network name and the select-by-name flag from MASTER_TYPE connectors with
        /// parameters. Second-adapter settings are read from any connector. It then scans the
        /// slaves under this master for duplicate addresses and reports a missing source address.
        /// With several matching connectors, later values overwrite earlier ones. A null or
        /// non-master device does nothing.
        /// </summary>
        public static void CheckData(IDeviceObject masterdevice)
        {
            if (masterdevice != null && masterdevice.DeviceIdentification.Type == ETCConstants.MASTER_TYPE)
            {
                // The MAC words stay 0 when missing or unparsable. The source-address test below
                // treats 0 and 0 as not set.
                uint sourceMac1 = 0;
                uint sourceMac2 = 0;
                var selectNetwork = false;
                string networkName = string.Empty;
                bool enableSecondAdapter = false;
                bool secondSelectNetwork = false;
                bool bAutoConfig = false;
                string etc_secondNetworkName = string.Empty;
                MacAddress sourceMacAddress = new MacAddress();
                foreach (IConnector connector in masterdevice.Connectors)
                {
                    if (connector.ModuleType == ETCConstants.MASTER_TYPE && connector.HostParameterSet.Count > 0)
                    {
                        if (connector.HostParameterSet.Contains(ETCConstants.ETC_AUTOCONFIG))
                        {
                            string autoConfigValue = connector.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG).Value;
                            if (!string.IsNullOrEmpty(autoConfigValue))
                            {
                                int iFlags;
                                int.TryParse(autoConfigValue, out iFlags);
                                // Any non-zero flags value counts as autoconfig here, while
                                // CheckManualConfig tests only bit 0. Example: "2" sets
                                // bAutoConfig here, but is treated as bit 0 clear there.
                                bAutoConfig = iFlags != 0;
                            }
                        }
                        if (connector.HostParameterSet.Contains(ETCConstants.ETC_MACADR1))
                        {
                            string value = connector.HostParameterSet.GetParameter((ETCConstants.ETC_MACADR1)).Value;
                            if (value != null && value != "")
                            {
                                uint.TryParse(value, out sourceMac1);
                            }
                        }
                        if (connector.HostParameterSet.Contains((ETCConstants.ETC_MACADR2)))
                        {
                            string value = connector.HostParameterSet.GetParameter(ETCConstants.ETC_MACADR2).Value;
                            if (value != null && value != "")
                            {
                                uint.TryParse(value, out sourceMac2);
                            }
                        }
                        if (connector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_NETWORKNAME))
                        {
                            string id = connector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_NETWORKNAME).Value;
                            if (!string.IsNullOrEmpty(id))
                            {
                                // Single quotes are stripped, so a stored 'abc' becomes abc before
                                // the empty test below.
                                networkName = id.Replace("'", "");
                            }
                        }
                        if (connector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME))
                        {
                            string selectNetworkValue = connector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME).Value;
                            if (!string.IsNullOrEmpty(selectNetworkValue))
                            {
                                bool.TryParse(selectNetworkValue, out selectNetwork);
                            }
                        }
                    }

                    // This test covers every connector, not only MASTER_TYPE ones. The last
                    // connector carrying the parameter decides whether the second adapter counts
                    // as enabled.
                    if (connector.HostParameterSet.Contains((ETCConstants.ETC_ENABLESECONDADAPTER)))
                    {
                        bool.TryParse(connector.HostParameterSet.GetParameter(ETCConstants.ETC_ENABLESECONDADAPTER).Value, out enableSecondAdapter);
                        if (enableSecondAdapter)
                        {
                            if (connector.HostParameterSet.Contains((ETCConstants.ETC_SECONDMACADR)))
                            {
                                string secondMacValue = connector.HostParameterSet.GetParameter(ETCConstants.ETC_SECONDMACADR).Value;
                                if (!string.IsNullOrEmpty(secondMacValue))
                                {
                                    // The second MAC string is converted to a 6-byte array. It is
                                    // judged below through the address's FirstDWord and
                                    // SecondDWord.
                                    sourceMacAddress.SetMacAddress(PrmDataUtil.ConvertStringToArray(secondMacValue, 6));
                                }
                            }

                            if (connector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_SECONDSELECTNETWORKBYNAME))
                            {
                                string secondSelectNetworkValue = connector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_SECONDSELECTNETWORKBYNAME).Value;
                                if (!string.IsNullOrEmpty(secondSelectNetworkValue))
                                {
                                    bool.TryParse(secondSelectNetworkValue, out secondSelectNetwork);
                                }
                            }

                            if (connector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_SECONDNETWORKNAME))
                            {
                                string secondNetworkNameValue = connector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_SECONDNETWORKNAME).Value;
                                if (!string.IsNullOrEmpty(secondNetworkNameValue))
                                {
                                    etc_secondNetworkName = secondNetworkNameValue.Replace("'", "");
                                }
                            }
                        }
                    }
                }

                // Outside a project-wide check this clears the whole EtherCAT message category,
                // including messages added for other masters before this call.
                if (!_bCheckingAllMasters)
                    AP.Deps.MessageStorage.ClearMessages(EtherCATMessageCategory.Instance);
               
                // Passes the master's own GUID, so only slaves whose nearest master is this device
                // are scanned. The autoconfig flag decides whether optional-device errors are
                // added.
                CheckAliasFSoEAddress(masterdevice.MetaObject.ProjectHandle, masterdevice.MetaObject.ObjectGuid, bAutoConfig);
                                
                // Reports an error when both MAC words are 0 and selection by name is off, or when
                // selection by name is on but the name is empty. Example: MACs 0 and 0 with
                // selectNetwork false report. A non-zero first MAC alone passes. selectNetwork
                // true with an empty name reports whatever the MACs hold.
                if ((sourceMac1 == 0 && sourceMac2 == 0 && !selectNetwork) ||  (selectNetwork && string.IsNullOrEmpty(networkName)))
                {
                    string description = Strings.ErrorSetSourceMacID;
                    description = masterdevice.DeviceInfo.Name + " : " + description;
                    EtherCATMessage encoderMessage = new EtherCATMessage(description, Severity.Error, masterdevice.MetaObject.ObjectGuid);
                    AP.Deps.MessageStorage.AddMessage(EtherCATMessageCategory.Instance, (encoderMessage));
                }

                // The same two-part test is applied to the second adapter, but only when it is
                // enabled.
                if (enableSecondAdapter)
                {
                    if ((sourceMacAddress.FirstDWord == 0 && sourceMacAddress.SecondDWord == 0 && !secondSelectNetwork) || (secondSelectNetwork && string.IsNullOrEmpty(etc_secondNetworkName)))
                    {
                        string description = Strings.ErrorSetSourceMacID;
                        description = masterdevice.DeviceInfo.Name + " : " + description;
                        EtherCATMessage encoderMessage = new EtherCATMessage(description, Severity.Error, masterdevice.MetaObject.ObjectGuid);
                        AP.Deps.MessageStorage.AddMessage(EtherCATMessageCategory.Instance, (encoderMessage));
                    }
                }
            }  
        }

        /// <summary>
        /// Called when project load is finished
        /// </summary>
        public void CheckData()
        {
            // Validates every master in the device tree that holds the primary project's active
            // application. The message category is cleared once, then each non-hidden device
            // passing master screening is checked. Objects under other top-level roots are skipped
            // by comparing root stubs.
            int iProjectHandle = -1;
            if (AP.Deps.Engine.Projects.PrimaryProject != null)
                iProjectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

            if (iProjectHandle >= 0)
            {
                // Root of the active application's tree. With no active application, or one that
                // no longer exists, GetHostStub returns null and nothing is checked or cleared.
                IMetaObjectStub hostStub = GetHostStub(iProjectHandle, AP.Deps.Engine.Projects.PrimaryProject.ActiveApplication);
                if (hostStub == null)
                {
                    return;
                }

                // Holds every object of the project. The root comparison below narrows it to the
                // active tree.
                var activeApplication = AP.Deps.ObjectMgr.GetAllObjects(iProjectHandle);
                AP.Deps.MessageStorage.ClearMessages(EtherCATMessageCategory.Instance);
                // Set after the single clear, so the per-master CheckData calls add messages
                // without wiping each other's. The finally resets it even when a check throws.
                _bCheckingAllMasters = true;
                try
                {
                    foreach (var g in activeApplication)
                    {
                        // GetHostStub walks up to the root of each object. Only objects sharing
                        // the active application's root go on.
                        var host = GetHostStub(iProjectHandle, g);
                        if (hostStub.ObjectGuid != host.ObjectGuid)
                        {
                            continue;
                        }

                        IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(iProjectHandle, g);
                        if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType)
                            && !typeof(IHiddenObject).IsAssignableFrom(metaObjectStub.ObjectType))
                        {
                            bool bMeasure = true;
                            ETCHelper.CheckDeviceProperties(metaObjectStub, ref bMeasure, ETCConstants.MASTER_TYPE);
                            if (bMeasure)
                            {
                                IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(iProjectHandle, g);
                                if (typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
                                {
                                    CheckData((IDeviceObject)metaObject.Object);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    _bCheckingAllMasters = false;
                }
            }
        }

        /// <summary>
        /// Passes bRequest true. CheckSafetyChange then stores the currently mapped safety device
        /// in _guidLastRequest rather than queueing it, so the modified event can still find that
        /// device after the mapping changes.
        /// </summary>
        private void ObjectMgr_ObjectModificationRequested(object sender, ObjectCancelEventArgs e)
        {
            CheckSafetyChange(e.ProjectHandle, e.ObjectGuid, true);
        }

        /// <summary>
        /// Reacts only to device, explicit-connector, logical GVL or logical-device objects. Device
        /// objects go to the static CheckData, which returns at once unless the device is a master.
        /// All four kinds then run the safety check in its queueing form.
        /// </summary>
        private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            if (AP.Deps.ObjectMgr.ExistsObject(e.ProjectHandle, e.ObjectGuid))
            {
                IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
                if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType)
                    || typeof(IExplicitConnector).IsAssignableFrom(metaObjectStub.ObjectType)
                    || typeof(ILogicalGVLObject).IsAssignableFrom(metaObjectStub.ObjectType)
                    || typeof(ILogicalDevice).IsAssignableFrom(metaObjectStub.ObjectType))
                {                           
                    IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
                    if (typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
                    {                        
                        CheckData((IDeviceObject)metaObject.Object);
                    }

                    CheckSafetyChange(e.ProjectHandle, e.ObjectGuid, false);
                }
            }          
        }

        /// <summary>
        /// Rebuilds the safety device's generated PDOs and copy table from the logical devices
        /// mapped to it and compares them with what its connectors hold. It writes back only when
        /// something differs. Steps: read this device's module byte address; collect one sorted
        /// entry per mapped device of every logical device hosted here; turn each into copy pairs
        /// and RX/TX items; append a requested number of stored PDOs; compare and save.
        /// </summary>
        internal void CalcSafetyNode(int nProjectHandle, Guid objectGuid)
        {            
            IMetaObjectStub stub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid);
            if (typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
            {
                if (stub != null && _logicalDeviceBuffer != null)
                {
                    // Addon adter for LogicalDevice
                    uint uiAddonAdrByte = 0;
                    uint uiAddonAdrBit;
                    List<CopyFSoEData> listCopyData = new List<CopyFSoEData>();
                    ArrayList arSafePdoItems = new ArrayList();

                    uint uiSafetyNodeRXPDO = 0;
                    uint uiRxPDO = 0;

                    IMetaObject metaSourceSafety = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid);
                    foreach (IConnector connector in (metaSourceSafety.Object as IDeviceObject).Connectors)
                    {
                        if (connector.ModuleType == ETCConstants.SLAVE_TYPE)
                        {
                            (connector as IIoProvider).GetModuleAddress(out uiAddonAdrBit, out uiAddonAdrByte);
                        }
                    }

                    // Keyed by the first value of each parameter list, so entries are processed in
                    // ascending order of that value. SortedDictionary.Add throws on a repeated
                    // first value, which ends the recalculation.
                    SortedDictionary<uint, KeyValuePair<Guid, List<uint>>> dictLogicalDevice = 
                        new SortedDictionary<uint, KeyValuePair<Guid, List<uint>>>();

                    foreach (Guid guidReadLD in _logicalDeviceBuffer.DeviceGuids)
                    {
                        // Keeps only logical devices whose nearest safety host, as found by
                        // GetMosEL6900, is the device being recalculated.
                        IMetaObjectStub stubReadLD = GetMosEL6900(nProjectHandle, guidReadLD);
                        if (stubReadLD != null && stubReadLD.ObjectGuid == stub.ObjectGuid)
                        {
                            IMetaObject metaReadLD = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, guidReadLD);
                            if (metaReadLD.Object is ILogicalDevice)
                            {
                                ILogicalDevice logicalDevice = metaReadLD.Object as ILogicalDevice;
                                if (logicalDevice.MappedDevices != null)
                                {
                                    foreach (IMappedDevice mappedDevice in logicalDevice.MappedDevices)
                                    {
                                        if (mappedDevice.IsMapped)
                                        {
                                            foreach (IConnector connector in (metaReadLD.Object as IDeviceObject).Connectors)
                                            {
                                                // The parameter holds a bracketed comma list such as
                                                // [3,0,16,12,0,0]. Brackets are stripped, pieces
                                                // that fail to parse are dropped, and the rest
                                                // become lstValue in order.
                                                IParameter parameter = connector.HostParameterSet.GetParameter(1879048216L);
                                                if (parameter != null)
                                                {
                                                    string[] strValues = parameter.Value.Replace("[", "").Replace("]", "").Split(',');
                                                    if (strValues.Length > 0)
                                                    {
                                                        List<uint> lstValue = new List<uint>();
                                                        foreach (string strValue in strValues)
                                                        {
                                                            uint uiValue;
                                                            if (uint.TryParse(strValue, out uiValue))
                                                            {
                                                                lstValue.Add(uiValue);
                                                            }
                                                        }
                                                        dictLogicalDevice.Add(lstValue[0], new KeyValuePair<Guid, List<uint>>(mappedDevice.GetMappedDevice, lstValue));
                                                    }
                                                }                                                    
                                            }                                                
                                        }
                                    }
                                }                                
                            }                                
                        }
                    }
                    if (dictLogicalDevice.Count > 0)
                    {
                        uint uiTxPDO = 0;
                        uint uiTxNode = 0;
                        foreach (KeyValuePair<Guid, List<uint>> element in dictLogicalDevice.Values)
                        {
                            IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, element.Key);
                            // Only tells whether the mapped object is a device. A non-device
                            // target still gets PDO items and still advances the offsets, but gets
                            // no copy pairs.
                            bool bLogicalDevice = metaObject.Object is IDeviceObject;
                            
                            uint uiSize = 0;
                            uint uiOnOffBits = 0;
                            // Elements 2 and 3 are rounded up to whole multiples of 8 and divided
                            // by 8. Example: [3,0,16,12] gives uiSize (16+7)/8 = 2 and uiOnOffBits
                            // (12+7)/8 = 2. A value of 9 gives 2, and 0 gives 0. With fewer than
                            // four values both stay 0.
                            if (element.Value.Count >= 4)
                            {
                                uiSize = (element.Value[2] + 7) / 8;
                                uiOnOffBits = (element.Value[3] + 7) / 8;
                            }

                            if (bLogicalDevice)
                            {
                                uint uiAddonAdrByteLogical = 0;
                                uint uiOffOffset = 0;
                                uint uiOffTargetOffset = 0;
                                if (element.Value.Count >= 6)
                                {
                                    // Elements 4 and 5 are divided by 8, rounding down. Example:
                                    // 20 gives 2. With fewer than six values both offsets stay 0.
                                    uiOffOffset = element.Value[4] / 8;
                                    uiOffTargetOffset = element.Value[5] / 8;
                                }

                                // Takes the byte address of the mapped device's child-role
                                // connector. With several, the last wins. With none, the address
                                // stays 0.
                                foreach (IConnector connector in (metaObject.Object as IDeviceObject).Connectors)
                                {
                                    if (connector.ConnectorRole == ConnectorRole.Child)
                                    {
                                        uint uiAddonAdrBitLogical;
                                        (connector as IIoProvider).GetModuleAddress(out uiAddonAdrBitLogical, out uiAddonAdrByteLogical);
                                    }
                                }

                                // Each mapped device adds two copy pairs. One goes from this
                                // device at the running RX offset to the mapped device, uiSize
                                // bytes long. The other goes from the mapped device back to this
                                // device at the running TX offset, uiOnOffBits bytes long.
                                CopyFSoEData copyFSoE = new CopyFSoEData();
                                copyFSoE.uiSrcInstance = uiAddonAdrByte;
                                copyFSoE.uiSrcOffset = uiRxPDO;
                                copyFSoE.uiDstOffset = uiOffTargetOffset;
                                copyFSoE.uiDstInstance = uiAddonAdrByteLogical;
                                copyFSoE.uiByteLength = uiSize;
                                listCopyData.Add(copyFSoE);

                                copyFSoE = new CopyFSoEData();
                                copyFSoE.uiSrcInstance = uiAddonAdrByteLogical;
                                copyFSoE.uiSrcOffset = uiOffOffset;
                                copyFSoE.uiDstOffset = uiTxPDO;
                                copyFSoE.uiDstInstance = uiAddonAdrByte;
                                copyFSoE.uiByteLength = uiOnOffBits;
                                listCopyData.Add(copyFSoE);
                            }

                            // Offsets advance crosswise: RX by the return length, TX by the
                            // forward length. Example: a first device with uiSize 2 and
                            // uiOnOffBits 1 leaves uiRxPDO 1 and uiTxPDO 2 for the next one.
                            uiRxPDO += uiOnOffBits;
                            uiTxPDO += uiSize;

                            // One RX item per device with a non-zero uiSize, numbered by uiTxNode.
                            // The first gets index 0x1600 and entry 0x7000, the second 0x1601 and
                            // 0x7010. The entry is uiSize*8 wide, so uiSize 2 gives 16 and ARRAY
                            // [0..1] OF BYTE.
                            if (uiSize > 0)
                            {
                                PDOITEM safePdoItem = new PDOITEM();
                                safePdoItem.bIsLogicalParameter = true;
                                safePdoItem.uiIndex = 0x1600 + uiTxNode;
                                safePdoItem.bFixed = true;
                                safePdoItem.bMandatory = true;
                                safePdoItem.sName = "RxPDO " + metaObject.Name;
                                safePdoItem.iSm = 2;
                                safePdoItem.Type = PDOTYPE.RX;
                                PDOITEMENTRY pdoSafeEntry = new PDOITEMENTRY();
                                pdoSafeEntry.uiIndex = 0x7000 + (uiTxNode * 0x10);
                                pdoSafeEntry.usSubIndex = 0;
                                pdoSafeEntry.uiSize = uiSize * 8;
                                pdoSafeEntry.sDataType = string.Format("ARRAY [0..{0}] OF BYTE", uiSize - 1);
                                pdoSafeEntry.sName = string.Format("Var Rx {0}", uiTxNode + 1);
                                safePdoItem.Entry.Add(pdoSafeEntry);
                                safePdoItem.iPdoEntryCount = safePdoItem.Entry.Count;
                                arSafePdoItems.Add(safePdoItem);

                                uiTxNode++;
                            }

                            // One TX item per device with a non-zero uiOnOffBits, numbered by its
                            // own counter. The first gets 0x1A00 and entry 0x6000, the second
                            // 0x1A01 and 0x6010. The counters differ when some devices have only
                            // one of the two lengths.
                            if (uiOnOffBits > 0)
                            {
                                PDOITEM safePdoItem = new PDOITEM();
                                safePdoItem.bIsLogicalParameter = true;
                                safePdoItem.uiIndex = 0x1A00 + uiSafetyNodeRXPDO;
                                safePdoItem.bFixed = true;
                                safePdoItem.bMandatory = true;
                                safePdoItem.sName = "TxPDO " + metaObject.Name;
                                safePdoItem.iSm = 3;
                                safePdoItem.Type = PDOTYPE.TX;
                                PDOITEMENTRY pdoSafeEntry = new PDOITEMENTRY();
                                pdoSafeEntry.uiIndex = 0x6000 + (uiSafetyNodeRXPDO * 0x10);
                                pdoSafeEntry.usSubIndex = 0;
                                pdoSafeEntry.uiSize = uiOnOffBits * 8;
                                pdoSafeEntry.sDataType = string.Format("ARRAY [0..{0}] OF BYTE", uiOnOffBits - 1);
                                pdoSafeEntry.sName = string.Format("Var Tx {0}", uiSafetyNodeRXPDO + 1);
                                safePdoItem.Entry.Add(pdoSafeEntry);
                                safePdoItem.iPdoEntryCount = safePdoItem.Entry.Count;
                                arSafePdoItems.Add(safePdoItem);

                                uiSafetyNodeRXPDO++;
                            }
                        }
                    }

                    // alInfoPdoItems receives the PDOs stored on the device, loaded connector by
                    // connector until a connector yields some.
                    LoadSavePDOData loadModularPdoData = new LoadSavePDOData();
                    ArrayList alInfoPdoItems = new ArrayList();

                    bool bCopyPDO = false;

                    foreach (IConnector connector in (metaSourceSafety.Object as IDeviceObject).Connectors)
                    {
                        loadModularPdoData.LoadDataFromConfig(alInfoPdoItems, connector);

                        if (connector.HostParameterSet.Contains(ETCConstants.ETC_FSOE_COPYDATA))
                        {
                            IParameter iParameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_COPYDATA);
                            if (iParameter != null)
                            {
                                // bCopyPDO is set when the stored copy array's length differs from
                                // the computed list, or when any of its five fields differs as
                                // decimal text from the computed value.
                                if (iParameter.SubElements.Count == listCopyData.Count)
                                {
                                    for (int i = 0; i < listCopyData.Count; i++)
                                    {
                                        CopyFSoEData cFSoE = listCopyData[i];
                                        IDataElement sIDataElement = iParameter.SubElements[i];
                                        if (sIDataElement.SubElements["SrcInstance"].Value != cFSoE.uiSrcInstance.ToString()
                                            || sIDataElement.SubElements["DstInstance"].Value != cFSoE.uiDstInstance.ToString()
                                            || sIDataElement.SubElements["SrcOffset"].Value != cFSoE.uiSrcOffset.ToString()
                                            || sIDataElement.SubElements["DstOffset"].Value != cFSoE.uiDstOffset.ToString()
                                            || sIDataElement.SubElements["Length"].Value != cFSoE.uiByteLength.ToString())
                                        {
                                            bCopyPDO = true;
                                        }                                        
                                    }
                                }
                                else
                                {
                                    bCopyPDO = true;
                                }
                            }
                        }

                        int iRequest;
                        if (alInfoPdoItems.Count > 0)
                        {
                            // The parameter's default value, not its current value, gives how many
                            // stored RX PDOs to carry over. The last that many are renumbered to
                            // follow the generated RX items and appended. The count must not
                            // exceed the number of stored RX PDOs.
                            if (connector.HostParameterSet.Contains(ETCConstants.ETC_NORXPDO))
                            {
                                int.TryParse(connector.HostParameterSet.GetParameter(ETCConstants.ETC_NORXPDO).DefaultValue, out int iNoRXPDORequest);
                                if (iNoRXPDORequest > 0)
                                {
                                    ArrayList arRXPDOs = new ArrayList();
                                    uint uiRxPdoCount = 0;

                                    foreach (PDOITEM p in alInfoPdoItems)
                                    {
                                        if (p.Type == PDOTYPE.RX)
                                        {
                                            arRXPDOs.Add(p);
                                        }
                                    }

                                    foreach (object t in arSafePdoItems)
                                    {
                                        if ((t as PDOITEM).Type == PDOTYPE.RX)
                                        {
                                            uiRxPdoCount++;
                                        }
                                    }

                                    if (arRXPDOs.Count > 0)
                                    {
                                        for (int i = 0; i < iNoRXPDORequest; i++)
                                        {
                                            // Example: 3 stored RX PDOs, a request of 1 and 2
                                            // generated RX items. The item at position 2 is masked
                                            // with 0xFE00 and increased by 2, and uiRxPdoCount
                                            // becomes 3, so its non-zero entry indexes get the
                                            // masked base plus 0x30. These are the same objects
                                            // held in alInfoPdoItems, so the loaded list changes
                                            // too.
                                            PDOITEM item = arRXPDOs[arRXPDOs.Count - iNoRXPDORequest + i] as PDOITEM;
                                            item.uiIndex = (item.uiIndex & 0xFE00);
                                            item.uiIndex += uiRxPdoCount++;
                                            foreach (PDOITEMENTRY itemEntry in item.Entry)
                                            {
                                                if (itemEntry.uiIndex != 0)
                                                {
                                                    itemEntry.uiIndex = (itemEntry.uiIndex & 0xFE00);
                                                    itemEntry.uiIndex += uiRxPdoCount * 0x10;
                                                }
                                            }
                                            arSafePdoItems.Add(item);
                                        }
                                    }
                                }
                            }

                            if (connector.HostParameterSet.Contains(ETCConstants.ETC_NOTXPDO))
                            {
                                // Same carry-over for TX, driven by the default value of
                                // ETC_NOTXPDO and counted against the generated TX items.
                                int.TryParse(connector.HostParameterSet.GetParameter(ETCConstants.ETC_NOTXPDO).DefaultValue, out iRequest);
                                if (iRequest > 0)
                                {
                                    ArrayList arTXPDOs = new ArrayList();
                                    //Nb TXPDOs
                                    uint uiTxPdoCount = 0;

                                    foreach (PDOITEM p in alInfoPdoItems)
                                    {
                                        if (p.Type == PDOTYPE.TX)
                                        {
                                            arTXPDOs.Add(p);
                                        }
                                    }

                                    foreach (object t in arSafePdoItems)
                                    {
                                        if ((t as PDOITEM).Type == PDOTYPE.TX)
                                        {
                                            uiTxPdoCount++;
                                        }
                                    }

                                    if (arTXPDOs.Count > 0)
                                    {
                                        for (int i = 0; i < iRequest; i++)
                                        {
                                            PDOITEM item = arTXPDOs[arTXPDOs.Count - iRequest + i] as PDOITEM;
                                            item.uiIndex = (item.uiIndex & 0xFE00);
                                            item.uiIndex += uiTxPdoCount++;
                                            foreach (PDOITEMENTRY itemEntry in item.Entry)
                                            {
                                                if (itemEntry.uiIndex != 0)
                                                {
                                                    itemEntry.uiIndex = (itemEntry.uiIndex & 0xFE00);
                                                    itemEntry.uiIndex += uiTxPdoCount * 0x10;
                                                }
                                            }
                                            arSafePdoItems.Add(item);
                                        }
                                    }
                                }
                            }
                            // Stops after the first connector that produced stored PDOs. Later
                            // connectors are neither loaded nor compared for copy data.
                            break;
                        }
                    }

                    bool bPDO = false;
                    // PDOs count as changed when the counts differ, or when, after ordering both
                    // lists by index, a pair at the same position fails IsEqual. Because of the
                    // indexer assignment, items sharing an index leave only the last one in a
                    // sorted list.
                    if (alInfoPdoItems.Count == arSafePdoItems.Count)
                    {
                        SortedList<uint, PDOITEM> sInfoPdoItems = new SortedList<uint, PDOITEM>();
                        SortedList<uint, PDOITEM> sSafePdoItems = new SortedList<uint, PDOITEM>();

                        foreach (PDOITEM pdoItem in alInfoPdoItems)
                        {
                            sInfoPdoItems[pdoItem.uiIndex] = pdoItem;
                            // iConfigIndex is reset to 0 on every item of both lists before the
                            // comparison.
                            pdoItem.iConfigIndex = 0;
                        }

                        foreach (PDOITEM pdoItem in arSafePdoItems)
                        {
                            sSafePdoItems[pdoItem.uiIndex] = pdoItem;
                            pdoItem.iConfigIndex = 0;
                        }

                        for (int i = 0; i < sInfoPdoItems.Count && i < sSafePdoItems.Count; i++)
                        {
                            if (!sInfoPdoItems.Values[i].IsEqual(sSafePdoItems.Values[i]))
                            {
                                bPDO = true;
                            }
                        }
                    }
                    else
                    {
                        bPDO = true;
                    }

                    // Saves when either the PDOs or the copy table changed. The copy table is
                    // rewritten on every save. The PDOs are rewritten only when bPDO is set.
                    if (bPDO || bCopyPDO)
                    {
                        //Save
                        IMetaObject metaObject = null;
                        try
                        {
                            // The writable object comes from ObjectsModifyingManager. The finally
                            // always hands it to SaveObjectsIfNotManagerActived, even after an
                            // exception or when it is null.
                            metaObject = ObjectsModifyingManager.Instance.GetObjectToModify(nProjectHandle, stub.ObjectGuid);
                            if (metaObject != null)
                            {
                                // Runs for every connector that has parameters, not only the one
                                // the PDOs were loaded from.
                                foreach (IConnector connector in (metaObject.Object as IDeviceObject).Connectors)
                                {
                                    if (connector.HostParameterSet.Count > 0)
                                    {
                                        // The old copy parameter is removed first and re-added
                                        // only when copy pairs exist. An empty list leaves the
                                        // connector without it.
                                        if (connector.HostParameterSet.Contains(ETCConstants.ETC_FSOE_COPYDATA))
                                            connector.HostParameterSet.RemoveParameter(ETCConstants.ETC_FSOE_COPYDATA);

                                        try
                                        {
                                            if (listCopyData.Count > 0)
                                            {
                                                IParameterSection2 section = null;
                                                IParameterSet2 paramSet = null;
                                                IStringTable stringTable = null;
                                                try
                                                {
                                                    paramSet = (IParameterSet2)connector.HostParameterSet;
                                                    stringTable = paramSet.StringTable;
                                                }
                                                catch  
                                                {
                                                }
                                                // The copy parameter goes into an FSoE section
                                                // fetched or created in the connector's parameter
                                                // set. Each array element's five fields are then
                                                // filled as decimal strings in list order.
                                                section = SectionHelper.GetOrCreateSection(paramSet, null, "FSoE");
                                                if (section != null)
                                                {
                                                    IStringRef sTRefTarget = stringTable.CreateStringRef("", "", "");
                                                    IStringRef sTRef32 = stringTable.CreateStringRef("", "", "CopyData");
                                                    System.Diagnostics.Debug.Print("> ADDING PARAMETER: {0}", metaObject.Name);
                                                    // The array is sized to the copy list. Example: 2
                                                    // pairs give ARRAY[0..1] OF CopyData.
                                                    string strAdrOpDef = string.Format("localTypes:ARRAY[0..{0}] OF CopyData", listCopyData.Count - 1);
                                                    IParameter iFSoEAddress = paramSet.AddParameter(ETCConstants.ETC_FSOE_COPYDATA, sTRef32, sTRefTarget, AccessRight.Read, AccessRight.Read, ChannelType.None, strAdrOpDef, section);
                                                    if (iFSoEAddress != null)
                                                    {
                                                        for(int i =0 ; i < listCopyData.Count; i++ )
                                                        {
                                                            CopyFSoEData copyFSoE = listCopyData[i];
                                                            IDataElement item = iFSoEAddress.SubElements[i];
                                                            item.SubElements["SrcInstance"].Value = copyFSoE.uiSrcInstance.ToString();
                                                            item.SubElements["DstInstance"].Value = copyFSoE.uiDstInstance.ToString();
                                                            item.SubElements["SrcOffset"].Value = copyFSoE.uiSrcOffset.ToString();
                                                            item.SubElements["DstOffset"].Value = copyFSoE.uiDstOffset.ToString();
                                                            item.SubElements["Length"].Value = copyFSoE.uiByteLength.ToString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        
                                        // Replaces every stored PDO with the generated list, which
                                        // by now also holds the carried-over stored PDOs.
                                        if (bPDO)
                                        {
                                            loadModularPdoData.DeleteAllPdos(connector, alInfoPdoItems);

                                            foreach (PDOITEM pdoItem in arSafePdoItems)
                                            {
                                                loadModularPdoData.AddPDOItem(arSafePdoItems, pdoItem, connector);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            ObjectsModifyingManager.Instance.SaveObjectsIfNotManagerActived(metaObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Safety Data Change
        /// </summary>
        /// <param name="nProjectHandle"></param>
        /// <param name="ObjectGuid"></param>
        private void CheckSafetyChange(int nProjectHandle, Guid ObjectGuid, bool bRequest)
        {
            // Finds the safety device affected by a change to this object. With bRequest false it
            // queues that device as LogicalDeviceChange. With bRequest true it stores the device
            // in _guidLastRequest for the following modified event. Three cases are handled:
            // logical GVL objects, slave-like devices with mappings or a logical role, and
            // PROFIBUS slave gateways on the non-request path.
            if (AP.Deps.ObjectMgr.ExistsObject(nProjectHandle, ObjectGuid))
            {
                IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, ObjectGuid);
                // Requires the object to implement both ILogicalGVLObject and ILogicalDevice.
                if (typeof(ILogicalGVLObject).IsAssignableFrom(metaObjectStub.ObjectType)
                    && typeof(ILogicalDevice).IsAssignableFrom(metaObjectStub.ObjectType))
                {
                    IMetaObject metaObjectApp = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, ObjectGuid);
                    ILogicalDevice logical = metaObjectApp.Object as ILogicalDevice;
                    if (logical != null && logical.MappedDevices.Count > 0)
                    {
                        // Only the first mapping is used. When it is empty on the modified path,
                        // the GUID stored at the request takes its place. Example: a request sees
                        // mapping G and stores it. After the change clears the mapping, guidOld is
                        // empty, so G is used to find the safety device.
                        Guid guidOld = logical.MappedDevices[0].GetMappedDevice;
                        if (!bRequest)
                        {
                            if (Guid.Empty == guidOld)
                            {
                                guidOld = _guidLastRequest;
                            }

                            IMetaObjectStub stub = GetMosEL6900(nProjectHandle, guidOld);
                            if (stub != null)
                            {
                                SetEndCompound(nProjectHandle, stub.ObjectGuid, EndCompoundType.LogicalDeviceChange);
                            }
                        }
                        else
                        {
                            _guidLastRequest = guidOld;
                        }
                    }
                }

                // Screening tries SLAVE_TYPE, then LOGICAL_TYPE, then 151 and 152. Each further
                // screen runs only while bMeasure is still false.
                if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
                {
                    bool bMeasure = true;
                    ETCHelper.CheckDeviceProperties(metaObjectStub, ref bMeasure, ETCConstants.SLAVE_TYPE);
                    if (!bMeasure)
                    {
                        ETCHelper.CheckDeviceProperties(metaObjectStub, ref bMeasure, ETCConstants.LOGICAL_TYPE);
                    }
                    if (!bMeasure)
                    {
                        ETCHelper.CheckDeviceProperties(metaObjectStub, ref bMeasure, 151);
                    }
                    if (!bMeasure)
                    {
                        ETCHelper.CheckDeviceProperties(metaObjectStub, ref bMeasure, 152);
                    }

                    if (bMeasure)
                    {
                        IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, ObjectGuid);
                        if (metaObject != null && typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
                        {                        
                            IDeviceObject deviceObj = (IDeviceObject)metaObject.Object;
                            if (deviceObj.DeviceIdentification.Type == ETCConstants.SLAVE_TYPE 
                                || deviceObj.DeviceIdentification.Type == 150
                                || deviceObj.DeviceIdentification.Type == 151
                                || deviceObj.DeviceIdentification.Type == 152)
                            {
                                ILogicalDevice logical = deviceObj as ILogicalDevice;
                                if (logical != null)
                                {
                                    // For a physical device with mappings, the safety host of each
                                    // active mapping is stored on request or queued on
                                    // modification. With several active mappings, the stored GUID
                                    // ends as the last one.
                                    if (logical.MappedDevices.Count > 0 && logical.IsPhysical)
                                    {
                                        bool bPhysical = false;
                                        foreach (IMappedDevice mappedDevice in logical.MappedDevices)
                                        {
                                            if (mappedDevice.IsMapped)
                                            {
                                                bPhysical = true;
                                                IMetaObjectStub stub = GetMosEL6900(nProjectHandle, mappedDevice.GetMappedDevice);
                                                if (stub != null)
                                                {
                                                    if (bRequest)
                                                        _guidLastRequest = stub.ObjectGuid;
                                                    else
                                                        SetEndCompound(nProjectHandle, stub.ObjectGuid, EndCompoundType.LogicalDeviceChange);
                                                }
                                            }
                                        }
                                        // When no mapping is active but an earlier request stored
                                        // a host, that host is queued and the memory cleared. This
                                        // runs on both the request and the modified path.
                                        if (!bPhysical && _guidLastRequest != Guid.Empty)
                                        {
                                            SetEndCompound(nProjectHandle, _guidLastRequest, EndCompoundType.LogicalDeviceChange);
                                            _guidLastRequest = Guid.Empty;
                                        }
                                    }

                                    // EL6900 deleted
                                    if (logical.IsLogical)
                                    {
                                        if (!bRequest)
                                        {
                                            // For a logical device the search starts at the object
                                            // itself, so the safety host above it or the object
                                            // itself is queued.
                                            IMetaObjectStub stub = GetMosEL6900(nProjectHandle, ObjectGuid);
                                            if (stub != null)
                                            {
                                                SetEndCompound(nProjectHandle, stub.ObjectGuid, EndCompoundType.LogicalDeviceChange);
                                            }
                                        }                                        
                                    }
                                }
                            }                            
                        }
                    }
                    else if (!bRequest)
                    {
                        //Gateway of slave profibus check if EL6900 slave is deleted
                        bool bProfibus = false;
                        ETCHelper.CheckDeviceProperties(metaObjectStub, ref bProfibus, ETCConstants.SLAVE_PROFIBUS_TYPE);
                        if (bProfibus)
                        {
                            ILogicalDevice logical = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, ObjectGuid).Object as ILogicalDevice;
                            if (logical != null && logical.MappedDevices.Count > 0)
                            {
                                // If the gateway maps a device, the check recurses on that device
                                // in its queueing form. If the first mapping is empty, every
                                // SLAVE_TYPE device holding a PLC logic object in the project is
                                // queued.
                                Guid mappedDeviceGuid = logical.MappedDevices[0].GetMappedDevice;
                                if (mappedDeviceGuid != Guid.Empty)
                                {
                                    //for slave profibus
                                    CheckSafetyChange(nProjectHandle, mappedDeviceGuid, false);
                                }
                                else
                                {
                                    foreach (IMetaObjectStub stub in GetSafetyPlcsStubs(nProjectHandle))
                                    {
                                        SetEndCompound(stub.ProjectHandle, stub.ObjectGuid, EndCompoundType.LogicalDeviceChange);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #region Helper functions

        /// <summary>
        /// Search upwards till finding a slave device that holds a PLC logic object
        /// </summary>
        /// <param name="nProjectHandle"></param>
        /// <param name="objectGuid"></param>
        /// <returns></returns>
        internal static IMetaObjectStub GetMosEL6900(int nProjectHandle, Guid objectGuid)
        {
            // Starts at the object itself and walks parent links. It returns the first device
            // whose simulation-independent type is SLAVE_TYPE and that has a direct
            // IPlcLogicObject child. Slaves without such a child are passed over. The result is
            // null for a missing object or when the root is passed without a match.
            if (AP.Deps.ObjectMgr.ExistsObject(nProjectHandle, objectGuid))
            {
                IMetaObjectStub hostStub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid);
                while (hostStub != null)
                {
                    if (typeof(IDeviceObject).IsAssignableFrom(hostStub.ObjectType))
                    {
                        IMetaObject metaObject = (AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, hostStub.ObjectGuid));
                        if (metaObject != null)
                        {
                            IDeviceObject5 deviceObj = metaObject.Object as IDeviceObject5;
                            if (deviceObj != null && deviceObj.DeviceIdentificationNoSimulation.Type == ETCConstants.SLAVE_TYPE)
                            {
                                foreach (Guid objectGuid2 in hostStub.SubObjectGuids)
                                {
                                    IMetaObjectStub stub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid2);
                                    if (typeof(IPlcLogicObject).IsAssignableFrom(stub.ObjectType))
                                    {
                                        return hostStub;
                                    }
                                }
                            }
                        }                        
                    }

                    if (hostStub.ParentObjectGuid != Guid.Empty)
                    {
                        hostStub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, hostStub.ParentObjectGuid);
                    }
                    else
                    {
                        hostStub = null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Device Slave EL6900 search Controller PLC_PRG of Controller
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <returns></returns>
        [Obsolete("MULTI-TARGET.")]
        internal static IEnumerable<IMetaObjectStub> GetSafetyPlcsStubs(int projectHandle)
        {
            // Lazily yields SLAVE_TYPE device stubs from the whole project that have at least one
            // IPlcLogicObject among their direct sub-objects. Unlike GetMosEL6900, it does not
            // walk the tree from a given object.
            foreach (var x in (from slaveEtc in AP.Deps.ObjectMgr.GetAllDevicesAsStub(projectHandle, ETCConstants.SLAVE_TYPE)
                               select new { slaveEtc, plcObjects = AP.Deps.ObjectMgr.GetAllObjectsAsStub<IPlcLogicObject>(projectHandle, slaveEtc.SubObjectGuids) }).Where(b => b.plcObjects.Any()))
            {
                yield return x.slaveEtc;
            }
        }

        /// <summary>
        /// Return the Host of Object
        /// </summary>
        /// <param name="nProjectHandle"></param>
        /// <param name="ObjectGuid"></param>
        /// <returns></returns>
        internal static IMetaObjectStub GetHostStub(int nProjectHandle, Guid ObjectGuid)
        {
            // Returns the topmost ancestor, or the object itself when it has no parent. The result
            // is null for Guid.Empty or a missing object.
            if (ObjectGuid != Guid.Empty && AP.Deps.ObjectMgr.ExistsObject(nProjectHandle, ObjectGuid))
            {
                IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, ObjectGuid);
                while (metaObjectStub.ParentObjectGuid != Guid.Empty)
                {
                    metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(nProjectHandle, metaObjectStub.ParentObjectGuid);
                }
                return metaObjectStub;
            }
            return null;
        }

        /// <summary>
        /// Return the EtherCAT master above the Object
        /// </summary>
        /// <param name="nProjectHandle"></param>
        /// <param name="ObjectGuid"></param>
        /// <returns></returns>
        internal static IMetaObject GetMaster(int nProjectHandle, Guid ObjectGuid)
        {
            // Walks up from the object itself, reading each full object, until it reaches a device
            // of MASTER_TYPE. A master passed in is returned as itself. The result is null when
            // the root is passed without finding one.
            if (ObjectGuid != Guid.Empty && AP.Deps.ObjectMgr.ExistsObject(nProjectHandle, ObjectGuid))
            {
                Guid guid = ObjectGuid;
                do
                {
                    IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, guid);
                    if (typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
                    {
                        IDeviceObject deviceObj = (IDeviceObject)metaObject.Object;
                        if (deviceObj.DeviceIdentification.Type == ETCConstants.MASTER_TYPE)
                        {
                            return metaObject;
                        }                            
                    }

                    guid = metaObject.ParentObjectGuid;
                }
                while (guid != Guid.Empty);
            }
            return null;
        }

        /// <summary>
        /// Scans the slave buffer for duplicate station aliases and FSoE addresses and adds one
        /// error per duplicated value, naming every device that uses it. A value counts only when
        /// its parameter is marked for download, parses as a ushort and is above 0. Example: slaves
        /// A, B and C with alias 5 give one message for 5 listing "A, B, C" and pointing at B, the
        /// first duplicate.
        /// </summary>
        internal static void CheckAliasFSoEAddress(int nProjectHandle, Guid hostGuid, bool bAutoConfig)
        {
            // Before Init has built the slave buffer, the scan returns without adding any message.
            if (_EtcSlaveBuffer == null)
            {
                return;
            }

            ICollection<Guid> slaveGuids = _EtcSlaveBuffer.DeviceGuids;
            Hashtable hashAliasAdr = new Hashtable();
            Hashtable hashAliasAdrErrorMessage = new Hashtable();
            Hashtable hashAliasAdrErrorObjectGuid = new Hashtable();
            Hashtable hashFSoEAdr = new Hashtable();
            Hashtable hashFSoEAdrErrorMessage = new Hashtable();
            Hashtable hashFSoEAdrErrorObjectGuid = new Hashtable();

            foreach (Guid guidEtc in slaveGuids)
            {
                // With a non-empty hostGuid, only slaves whose nearest master is that device take
                // part. Guid.Empty scans every buffered slave.
                if (hostGuid != Guid.Empty)
                {
                    IMetaObject metaHost = GetMaster(nProjectHandle, guidEtc);
                    if (metaHost == null || metaHost.ObjectGuid != hostGuid)
                    {
                        continue;
                    }
                }

                IMetaObject metaEtc = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, guidEtc);

                if (metaEtc != null && metaEtc.Object is IDeviceObject)
                {
                    foreach (IConnector connector in (metaEtc.Object as IDeviceObject).Connectors)
                    {
                        if (connector.HostParameterSet.Contains(ETCConstants.ETC_STATIONALIAS))
                        {
                            IParameter4 pETCAddress = connector.HostParameterSet.GetParameter(ETCConstants.ETC_STATIONALIAS) as IParameter4;
                            if (pETCAddress != null && pETCAddress.Download && !string.IsNullOrEmpty(pETCAddress.Value))
                            {
                                ushort usValue;
                                if (ushort.TryParse(pETCAddress.Value, out usValue) && usValue > 0)
                                {
                                    if (!hashAliasAdr.Contains(usValue))
                                    {
                                        hashAliasAdr.Add(usValue, metaEtc.Name);
                                    }
                                    else
                                    {
                                        if (!hashAliasAdrErrorMessage.ContainsKey((uint)usValue))
                                        {
                                            hashAliasAdrErrorMessage.Add((uint)usValue, hashAliasAdr[usValue]);
                                            hashAliasAdrErrorObjectGuid.Add((uint)usValue, metaEtc.ObjectGuid);
                                        }
                                        hashAliasAdrErrorMessage[(uint)usValue] += ", " + metaEtc.Name;
                                    }
                                }
                            }
                        }

                        if (connector.HostParameterSet.Contains(ETCConstants.ETC_FSOE_ADDRESS))
                        {
                            IParameter4 pFSoEAddress = connector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_ADDRESS) as IParameter4;
                            if (pFSoEAddress != null && pFSoEAddress.Download && !string.IsNullOrEmpty(pFSoEAddress.Value))
                            {
                                ushort usValue;
                                if (ushort.TryParse(pFSoEAddress.Value, out usValue) && usValue > 0)
                                {
                                    if (!hashFSoEAdr.Contains(usValue))
                                    {
                                        hashFSoEAdr.Add(usValue, metaEtc.Name);
                                    }
                                    else
                                    {
                                        if (!hashFSoEAdrErrorMessage.ContainsKey((uint)usValue))
                                        {
                                            hashFSoEAdrErrorMessage.Add((uint)usValue, hashFSoEAdr[usValue]);
                                            hashFSoEAdrErrorObjectGuid.Add((uint)usValue, metaEtc.ObjectGuid);
                                        }
                                        hashFSoEAdrErrorMessage[(uint)usValue] += ", " + metaEtc.Name;
                                    }
                                }
                            }
                        }

                        // With autoconfig off, every scanned slave whose optional parameter is
                        // marked for download and parses as true gets its own error.
                        if (!bAutoConfig)
                        {
                            //ETC_OPTIONAL
                            if (connector.HostParameterSet.Contains(ETCConstants.ETC_OPTIONAL))
                            {
                                IParameter4 pETCOption = connector.HostParameterSet.GetParameter(ETCConstants.ETC_OPTIONAL) as IParameter4;
                                if (pETCOption != null && pETCOption.Download && !string.IsNullOrEmpty(pETCOption.Value))
                                {
                                    bool bValue;
                                    bool.TryParse(pETCOption.Value, out bValue);
                                    if (bValue)
                                    {
                                        EtherCATMessage warnMessage = new EtherCATMessage(string.Format(Strings.ErrorOptionalDevice, metaEtc.Name), Severity.Error, metaEtc.ObjectGuid);
                                        AP.Deps.MessageStorage.AddMessage(EtherCATMessageCategory.Instance, (warnMessage));
                                    }
                                }
                            }
                        }

                        // For a logical slave, the FSoE addresses of its mapped devices enter the
                        // same table under the logical slave's own name. They are reported
                        // together with any slave that shares the value.
                        if (metaEtc.Object is ILogicalDevice)
                        {
                            ILogicalDevice logical = metaEtc.Object as ILogicalDevice;
                            if (logical.MappedDevices != null)
                            {
                                foreach (IMappedDevice mappedDevice in logical.MappedDevices)
                                {
                                    Guid guidMapped = mappedDevice.GetMappedDevice;
                                    if (Guid.Empty != guidMapped)
                                    {
                                        IMetaObject metaObjectMapped = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, guidMapped);
                                        if (metaObjectMapped != null && metaObjectMapped.Object is IDeviceObject)
                                        {
                                            foreach (IConnector connectorMapped in (metaObjectMapped.Object as IDeviceObject).Connectors)
                                            {
                                                if (connectorMapped.HostParameterSet.Contains(ETCConstants.ETC_FSOE_ADDRESS))
                                                {
                                                    IParameter4 pSafetyAddress = connectorMapped.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_ADDRESS) as IParameter4;
                                                    if (pSafetyAddress != null && pSafetyAddress.Download && !string.IsNullOrEmpty(pSafetyAddress.Value))
                                                    {
                                                        ushort usValue;
                                                        if (ushort.TryParse(pSafetyAddress.Value, out usValue) && usValue > 0)
                                                        {
                                                            if (!hashFSoEAdr.Contains(usValue))
                                                            {
                                                                hashFSoEAdr.Add(usValue, metaEtc.Name);
                                                            }
                                                            else
                                                            {
                                                                if (!hashFSoEAdrErrorMessage.ContainsKey((uint)usValue))
                                                                {
                                                                    hashFSoEAdrErrorMessage.Add((uint)usValue, hashFSoEAdr[usValue]);
                                                                    hashFSoEAdrErrorObjectGuid.Add((uint)usValue, metaEtc.ObjectGuid);
                                                                }
                                                                hashFSoEAdrErrorMessage[(uint)usValue] += ", " + metaEtc.Name;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Each message points at the GUID of the first duplicate found for its value. If
            // building one message throws, only that message is dropped.
            if (hashAliasAdrErrorMessage.Count > 0)
            {
                foreach (DictionaryEntry de in hashAliasAdrErrorMessage)
                {
                    try
                    {
                        EtherCATMessage warnMessage = new EtherCATMessage(
                            string.Format(Strings.ErrorAliasAddressDouble, (uint)de.Key) + " : " + de.Value?.ToString(), 
                            Severity.Error, 
                            (Guid)hashAliasAdrErrorObjectGuid[(uint)de.Key]);
                        AP.Deps.MessageStorage.AddMessage(EtherCATMessageCategory.Instance, (warnMessage));
                    }
                    catch
                    {
                    }
                }
            }

            // Same reporting for FSoE duplicates, with the safety position id added to each
            // message.
            if (hashFSoEAdrErrorMessage.Count > 0)
            {
                foreach (DictionaryEntry de in hashFSoEAdrErrorMessage)
                {
                    try
                    {
                        EtherCATMessage warnMessage = new EtherCATMessage(
                            string.Format(Strings.ErrorFSoEAddressDouble, (uint)de.Key) + " : " + de.Value?.ToString(), 
                            Severity.Error, 
                            (Guid)hashFSoEAdrErrorObjectGuid[(uint)de.Key], ETCConstants.SAFETYPOSITIONID);
                        AP.Deps.MessageStorage.AddMessage(EtherCATMessageCategory.Instance, (warnMessage));
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion
    }
}
