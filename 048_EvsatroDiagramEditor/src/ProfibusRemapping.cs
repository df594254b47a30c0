using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ProjectUpdate;
using _EvsatroConfigHelpers = Evsatro.Devices.Configurations.Helpers;
using _EvsatroDeviceData = Evsatro.Devices.DeviceData;
using _EvsatroDevices = Evsatro.Devices;
using _EvsatroIecVar = Evsatro.Utilities.IecVar;
using _EvsatroNx5000 = Evsatro.Devices.ShapeControllers.Modules.NX5001;
using _EvsatroOemCustomization = Evsatro.Utilities.ProductOEMCustomization;
using _EvsatroProfibusHelper = Evsatro.Devices.ProfibusHelper;
using EvsatroResourceStrings = Evsatro.Resources.Strings;
using _EvsatroObjectMgrHelper = Evsatro.Utilities.ObjectMgrHelper;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// Remap PROFIBUS network to given master.
    /// </summary>
    [TypeGuid("{aa54c4fb-4f8b-4314-9d43-baf178cc325e}")]
    [SystemInterface("ProfibusRemapping")]
    public class ProfibusRemapping
    {
        /// <summary>
        /// Share of the progress bar that one remap pass may fill. Each pass adds 25, so the three
        /// passes together end at 75 before the final jump to 100.
        /// </summary>
        private const double HighLevelPartOfProgressBar = 25;

        /// <summary>
        /// Start address captured in OnObjectModifying while the master is in manual mapping.
        /// OnObjectModified compares against it to detect an address edit.
        /// </summary>
        private int _oldAddressOfSlaveDiag = 0;

        /// <summary>
        /// Profibus master list to remap.
        /// </summary>
        private class ProfibusMasterList : SortedList<Guid, IMetaObjectStub>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ProfibusMasterList"/> class.
            /// </summary>
            public ProfibusMasterList()
            {
            }
        }

        /// <summary>
        /// Masters collected by events and drained by ProcessPendingProfibusChanges. Keys are
        /// object GUIDs, so a master appears at most once per list.
        /// </summary>
        private ProfibusMasterList _profibusMasterAdded;
        private ProfibusMasterList _profibusMasterRemoved;
        private ProfibusMasterList _profibusMasterModified;

        private WaitForm _waitForm;
        private double _currentWaitFormProgress;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfibusRemapping"/> class.
        /// </summary>
        public ProfibusRemapping()
        {
            // Initialize
            _profibusMasterAdded = new ProfibusMasterList();
            _profibusMasterRemoved = new ProfibusMasterList();
            _profibusMasterModified = new ProfibusMasterList();

            // Register events
            AP.Deps.ObjectMgr.ObjectModifying += OnObjectModifying;
            // Modifying runs before Modified, which lets the old start address be captured before
            // the edit is applied.
            AP.Deps.ObjectMgr.ObjectModified += OnObjectModified;
            AP.Deps.ObjectMgr.ObjectRemoved += OnObjectRemoved;
            GlobalDiagnosticsVariables.ObjectAddedInGvl += OnObjectAdded;
            // Remapping is deferred to idle time so that a burst of object events results in a
            // single pass.
            System.Windows.Forms.Application.Idle += OnApplicationIdle;
            AP.ObjectManager.ProjectSaving += OnProjectSaving;
        }

        /// <summary>
        /// Gets list of whole <see cref="IDeviceObject"/> children.
        /// </summary>
        /// <param name="parent"><see cref="IDeviceObject"/> to get children from.</param>
        /// <param name="connectorInterface">The connector to find.</param>
        /// <param name="connectorRole">The connector role to find.</param>
        /// <returns>List of <see cref="IDeviceObject"/>.</returns>
        public static IEnumerable<IDeviceObject> GetChildren(IDeviceObject parent, string connectorInterface, ConnectorRole connectorRole)
        {
            // The helper receives a null connector when the parent has no matching connector.
            foreach (IDeviceObject slaveDevice in _EvsatroProfibusHelper.GetChildren(parent.MetaObject.ProjectHandle, GetConnector(parent, connectorInterface, connectorRole)))
            {
                yield return slaveDevice;
            }
        }

        /// <summary>
        /// Verifies whether the object is PROFIBUS or PROFINET master and adds it to the specified list.
        /// </summary>
        /// <param name="projectHandle">The project handle where the object is stored.</param>
        /// <param name="objectGuid">The object unique reference.</param>
        /// <param name="profibusMasterList">The instance of <see cref="ProfibusMasterList"/> where the
        /// object shall be added when connected to PROFIBUS network.</param>
        /// <param name="includeMaster">Flag indicating whether PROFIBUS or PROFINET master shall be included in the result, otherwise when
        /// the object itself is PROFIBUS or PROFINET master nothing happens.</param>
        private static void VerifyProfibusNetwork(int projectHandle, Guid objectGuid, ProfibusMasterList profibusMasterList, bool includeMaster)
        {
            VerifyProfibusNetwork(AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectGuid), profibusMasterList, includeMaster);
        }

        /// <summary>
        /// Verifies whether meta object is PROFIBUS or PROFINET master and adds it to the specified list.
        /// </summary>
        /// <param name="metaObject">The object to verify.</param>
        /// <param name="profibusMasterList">The instance of <see cref="ProfibusMasterList"/> where the
        /// object shall be added when connected to PROFIBUS or PROFINET network.</param>
        /// <param name="includeMaster">Flag indicating whether PROFIBUS or PROFINET master shall be included in the result, otherwise when
        /// the object itself is PROFIBUS or PROFINET master nothing happens.</param>
        private static void VerifyProfibusNetwork(IMetaObject metaObject, ProfibusMasterList profibusMasterList, bool includeMaster)
        {
            IDeviceObject deviceProfibus = metaObject.Object as IDeviceObject;
            // Logical devices are skipped. The cast assumes every IDeviceObject also implements
            // ILogicalDevice; otherwise this line throws NullReferenceException.
            if (deviceProfibus != null && !(deviceProfibus as ILogicalDevice).IsLogical)
            {
                int[] categories = deviceProfibus.DeviceInfo.Categories;
                bool isProfibus = _EvsatroProfibusHelper.IsProfibus(categories);
                bool isProfibusMaster = _EvsatroProfibusHelper.IsProfibusMaster(categories);
                bool isProfibusRedundantRightSide = _EvsatroProfibusHelper.IsProfibusRedundantRightSide(deviceProfibus); // Redundancy
                bool isProfibusModule = _EvsatroProfibusHelper.IsProfibusModule(categories);
                bool isProfibusGenericModule = isProfibusModule && _EvsatroProfibusHelper.IsProfibusGenericModule(deviceProfibus);

                // Generic modules and the right side of a redundant pair never trigger a remap. A
                // master counts only when includeMaster is set; this is the case for
                // modifications, not for adds or removals.
                if (isProfibus && !isProfibusGenericModule && (!isProfibusMaster || includeMaster) && !isProfibusRedundantRightSide)
                {
                    IMetaObjectStub metaObjectMaster = GetProfibusMaster(deviceProfibus);
                    if (metaObjectMaster != null)
                    {
                        AddProfibusMaster(profibusMasterList, metaObjectMaster);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the PROFIBUS or PROFINET master from the specified device object.
        /// </summary>
        /// <param name="deviceProfibus">The device.</param>
        /// <returns>The meta object of PROFIBUS or PROFINET master or null if not found.</returns>
        private static IMetaObjectStub GetProfibusMaster(IDeviceObject deviceProfibus)
        {
            if (deviceProfibus != null)
            {
                int[] categories = deviceProfibus.DeviceInfo.Categories;
                bool isProfibus = _EvsatroProfibusHelper.IsProfibus(categories);
                bool isProfibusMaster = _EvsatroProfibusHelper.IsProfibusMaster(categories);

                // A PROFIBUS non-master walks up the parent chain until it reaches a master. The
                // walk stops with null at a non-PROFIBUS device or a missing parent.
                if (isProfibus && !isProfibusMaster)
                {
                    int projectHandle = deviceProfibus.MetaObject.ProjectHandle;
                    Guid moGuidParent = deviceProfibus.MetaObject.ParentObjectGuid;
                    if (AP.Deps.ObjectMgr.ExistsObject(projectHandle, moGuidParent))
                    {
                        return GetProfibusMaster(AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, moGuidParent).Object as IDeviceObject);
                    }
                }
                else if (isProfibus & isProfibusMaster)
                {
                    return _EvsatroObjectMgrHelper.GetMetaObjectStub(deviceProfibus.MetaObject);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the NX5001 descendants.
        /// </summary>
        /// <param name="nx5001Mos">The NX5001 meta object stub.</param>
        /// <returns>Collection of <see cref="IDeviceObject"/> or empty collection if no NX5001 is specified.</returns>
        private static IEnumerable<IDeviceObject> GetNX5001Descendants(IMetaObjectStub nx5001Mos)
        {
            IDeviceObject nx5001 = _EvsatroObjectMgrHelper.GetObject(nx5001Mos) as IDeviceObject;
            if (nx5001 != null && nx5001.DeviceIdentification.Id == _EvsatroNx5000.DeviceIdentificationId)
            {
                // The children on the DP connector come in order, and each child is followed by
                // its own descendants. Remapping assigns consecutive addresses in this order.
                foreach (IDeviceObject slaveDevice in GetChildren(nx5001, "Common.DP", ConnectorRole.Parent))
                {
                    yield return slaveDevice;
                    foreach (IDeviceObject slaveDevice2 in _EvsatroProfibusHelper.GetSlaveDescendants(slaveDevice))
                    {
                        yield return slaveDevice2;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the connector.
        /// </summary>
        /// <param name="device"> The device. </param>
        /// <param name="connectorInterface">The connector to find.</param>
        /// <param name="connectorRole">The connector role to find.</param>
        /// <returns> The connector. </returns>
        private static IConnector GetConnector(IDeviceObject device, string connectorInterface, ConnectorRole connectorRole)
        {
            return _EvsatroProfibusHelper.GetConnector(device, delegate (IConnector connector)
            {
                return connector.Interface == connectorInterface && connector.ConnectorRole == connectorRole;
            });
        }

        /// <summary>
        /// Gets the start address slave diag.
        /// </summary>
        /// <param name="profibusMaster"> The profibus master. </param>
        /// <returns> The start address slave diag value. </returns>
        private static int GetStartAddressSlaveDiagnosticValue(IDeviceObject profibusMaster)
        {
            IConnector connectorSlave = GetConnector(profibusMaster, "Nexto.CYTATRO", ConnectorRole.Child);
            if (connectorSlave != null)
            {
                // 0x80000005 is the connector parameter that holds the slave diagnostic start
                // address, the same ID used in the event handlers.
                IParameter pStartAddressDiagSlave = _EvsatroConfigHelpers.ParameterHelper.GetConnectorParameter(0x80000005L, connectorSlave);
                if (pStartAddressDiagSlave != null)
                {
                    int address = 0;
                    // A missing parameter, a missing connector or an unparsable value all read as
                    // 0. Callers treat 0 as "no start address".
                    if (!int.TryParse(pStartAddressDiagSlave.Value, out address))
                    {
                        return 0;
                    }

                    return address;
                }
            }

            return 0;
        }

        /// <summary>
        /// Sets the start address slave diag.
        /// </summary>
        /// <param name="profibusMasterMo"> The profibus master MO. </param>
        /// <param name="address"> The address.</param>
        private static void SetStartAddressSlaveDiagnosticValue(IMetaObject profibusMasterMo, int address)
        {
            // Opens the master for modification. SetObject below must always run to release it,
            // even when nothing changed.
            IDeviceObject profibusMaster = AP.Deps.ObjectMgr.GetObjectToModify(profibusMasterMo).Object as IDeviceObject;
            IConnector connectorSlave = GetConnector(profibusMaster, "Nexto.CYTATRO", ConnectorRole.Child);
            bool hasChanges = false;

            if (connectorSlave != null)
            {
                IParameter pStartAddressDiagSlave = _EvsatroConfigHelpers.ParameterHelper.GetConnectorParameter(0x80000005L, connectorSlave);
                if (pStartAddressDiagSlave != null)
                {
                    string addressString = address.ToString(CultureInfo.InvariantCulture);

                    // Some devices can switch data size. After that DiagSize could be different.
                    // Setting of address will be activated automatically and project dataset should be updated.
                    if (string.CompareOrdinal(pStartAddressDiagSlave.Value, addressString) != 0)
                    {
                        PromptResult result = PromptResult.Yes;
                        IParameter masterProfibusAutoMapping = _EvsatroConfigHelpers.ParameterHelper.GetConnectorParameter(0x8000000CL, profibusMaster.Connectors[0]);
                        // With auto mapping on, the user is asked before the address is
                        // overwritten. With it off, or with the parameter missing, the address is
                        // written without a prompt. bool.Parse throws unless the value is "True"
                        // or "False", case-insensitively.
                        if (masterProfibusAutoMapping != null && bool.Parse(masterProfibusAutoMapping.Value))
                        {
                            result = AP.Deps.Engine.MessageService.Prompt(EvsatroResourceStrings.PROFIBUS_Start_Address_Slave, PromptChoice.YesNo, PromptResult.Yes);
                        }

                        if (result == PromptResult.Yes)
                        {
                            pStartAddressDiagSlave.Value = addressString;
                            hasChanges = true;
                        }
                    }
                }
            }

            // The second argument tells whether the object was actually changed.
            AP.Deps.ObjectMgr.SetObject(profibusMaster.MetaObject, hasChanges, null);
        }

        /// <summary>
        /// Add <see cref="IMetaObjectStub"/> of new Profibus master to the list.
        /// </summary>
        /// <param name="list">List of of <see cref="ProfibusMasterList"/>.</param>
        /// <param name="profibusMasterMos"><see cref="IMetaObjectStub"/> of new PROFIBUS master to add.</param>
        private static void AddProfibusMaster(ProfibusMasterList list, IMetaObjectStub profibusMasterMos)
        {
            if (!list.ContainsKey(profibusMasterMos.ObjectGuid))
            {
                list.Add(profibusMasterMos.ObjectGuid, profibusMasterMos);
            }
        }

        /// <summary>
        /// Gets all Profibus masters.
        /// </summary>
        /// <param name="list">List of of <see cref="ProfibusMasterList"/>.</param>
        /// <returns>List of <see cref="IMetaObjectStub"/> of PROFIBUS master.</returns>
        private static IEnumerable<IMetaObjectStub> GetProfibusMasters(ProfibusMasterList list)
        {
            // The list is copied and then cleared before iterating, so entries added during
            // remapping wait for the next pass. Masters deleted meanwhile are dropped.
            var masters = new List<IMetaObjectStub>(list.Values);
            list.Clear();

            foreach (IMetaObjectStub mos in masters)
            {
                if (AP.Deps.ObjectMgr.ExistsObject(mos.ProjectHandle, mos.ObjectGuid))
                {
                    yield return mos;
                }
            }
        }

        /// <summary>
        /// Stores the diagnostics sizes to masters.
        /// </summary>
        /// <param name="profibusMasters"> The profibus masters. </param>
        private static void StoreDiagnosticsSizesToMasters(ProfibusMasterList profibusMasters)
        {
            // Writes one internal diagnostics size per sub-object of each modified master. The
            // list is padded with zeros to at least 125 entries. For example, 3 slaves give the 3
            // sizes followed by 122 zeros.
            List<IMetaObjectStub> _list = new List<IMetaObjectStub>(profibusMasters.Values);
            if (_list.Count == 0)
            {
                return;
            }

            int count = 0;
            foreach (IMetaObjectStub mos in _list)
            {
                List<int> listOfDiagnosticSizesToStore = new List<int>();
                
                if(AP.Deps.ObjectMgr.ExistsObject(mos.ProjectHandle, mos.ObjectGuid))
                {
                    IDeviceObject device = AP.Deps.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid).Object as IDeviceObject;
                    foreach (Guid guid in mos.SubObjectGuids)
                    {
                        // Sub-objects are read from the primary project, not from
                        // mos.ProjectHandle.
                        count = _EvsatroProfibusHelper.GetInternalDiagnosticsSize((IDeviceObject)AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, guid).Object);
                        listOfDiagnosticSizesToStore.Add(count);
                    }
                    if (listOfDiagnosticSizesToStore.Count < 125)
                    {
                        while (listOfDiagnosticSizesToStore.Count < 125)
                        {
                            listOfDiagnosticSizesToStore.Add(0);
                        }
                    }
                    _EvsatroProfibusHelper.SetDiagnosticsSizesList(device, listOfDiagnosticSizesToStore);
                }
            }
        }

        /// <summary>
        /// Opens the wait form.
        /// </summary>
        private void OpenWaitForm()
        {
            if (_waitForm == null)
            {
                _waitForm = new WaitForm();
                _waitForm.Show(AP.Deps.FrameForm.Handle, string.Format(CultureInfo.InvariantCulture, EvsatroResourceStrings.ProfibusRemapping_WaitForRemapping, _EvsatroOemCustomization.Name));

                SetWaitFormProgress();
            }
        }

        /// <summary>
        /// Closes the wait form.
        /// </summary>
        private void CloseWaitForm()
        {
            if (_waitForm != null)
            {
                // The form closes later while the reference is cleared now, so a new OpenWaitForm
                // creates a fresh form.
                _waitForm.CloseDelayed();
                _waitForm = null;
            }
        }

        /// <summary>
        /// Sets progress on the wait form bar.
        /// </summary>
        private void SetWaitFormProgress()
        {
            if (_waitForm != null)
            {
                // Progress is truncated to an int. For example, 33.3 shows as 33.
                _waitForm.ProgressBar = (int)_currentWaitFormProgress;
            }
        }

        /// <summary>
        /// Sets the wait form progress with specified value.
        /// </summary>
        /// <param name="value">The progress in percent.</param>
        private void SetProgress(double value)
        {
            _currentWaitFormProgress = value;
            SetWaitFormProgress();
        }

        /// <summary>
        /// Increments the wait form progress with specified value.
        /// </summary>
        /// <param name="value">The progress in percent to increment.</param>
        private void IncrementPercent(double value)
        {
            _currentWaitFormProgress += value;
            SetWaitFormProgress();
        }

        /// <summary>
        /// Called when [application idle].
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The event data. </param>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            ProcessPendingProfibusChanges();
            // The remap the older update asks for (CustomizedUpdateProject sets the flag) is done on
            // this idle, pending changes or not, so the code generation after an open waits no longer.
            _EvsatroProfibusHelper.IsNeedRemapProfibusNetwork = false;
        }

        /// <summary>
        /// Called when [project saving].
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The event data. </param>
        private void OnProjectSaving(object sender, ProjectSavingEventArgs e)
        {
            ProcessPendingProfibusChanges();
        }

        /// <summary>
        /// Called when [object removed].
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The event data. </param>
        private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            VerifyProfibusNetwork(e.MetaObject, _profibusMasterRemoved, false);

            // Without a UI there are no idle events, so processing runs straight away.
            if (_EvsatroDevices.CoDeSysDeviceHelper.IsNoUI)
                OnApplicationIdle(sender, e);
        }

        /// <summary>
        /// Called when [object modified].
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The event data. </param>
        private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            // Only edits made in the device editor can switch an NX5001 master back to auto
            // mapping.
            if (e.Editor != null && e.Editor.GetType().Name == "DeviceEditor")
            {
                IMetaObjectStub obj = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

                // Check if a Nexto was Modified
                if (typeof(IDeviceObject).IsAssignableFrom(obj.ObjectType))
                {

                    IDeviceObject device = _EvsatroDevices.CoDeSysDeviceHelper.GetDevice(obj.ProjectHandle, obj.ObjectGuid);
                    // Applies only when the modified device is itself the NX5001.
                    if (device.DeviceIdentification.Id == _EvsatroNx5000.DeviceIdentificationId)
                    {
                        IParameter pStartAddressSlave = _EvsatroConfigHelpers.ParameterHelper.GetConnectorParameter(0x80000005L, device.Connectors[0]);
                        IParameter masterProfibusAutoMapping = _EvsatroConfigHelpers.ParameterHelper.GetConnectorParameter(0x8000000CL, device.Connectors[0]);

                        // If the address was changed while manual mapping was set, switch back to automatic mapping
                        if (masterProfibusAutoMapping != null && pStartAddressSlave != null && !bool.Parse(masterProfibusAutoMapping.Value)
                            && _oldAddressOfSlaveDiag.ToString(CultureInfo.InvariantCulture) != pStartAddressSlave.Value)
                        {
                            masterProfibusAutoMapping.Value = "TRUE";
                        }
                       
                    }
                }
            }

            // Remapping should be done only for PROFIBUS operations.
            if (_EvsatroDevices.ProjectUpdate.ProjectUpdate.IsUpdating && !_EvsatroDevices.ProjectUpdate.ProjectUpdate.IsProfibusUpdating)
            {
                return;
            }

            VerifyProfibusNetwork(e.ProjectHandle, e.ObjectGuid, _profibusMasterModified, true);
        }

        /// <summary>
        /// Called when [object modifying].
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The event data. </param>
        private void OnObjectModifying(object sender, ObjectEventArgs e)
        {
            if (!_EvsatroDevices.CoDeSysDeviceHelper.IsUpdateDevice)
            {
                IMetaObjectStub obj = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

                // check if a Nexto is being modified
                if (typeof(IDeviceObject).IsAssignableFrom(obj.ObjectType))
                {
                    IDeviceObject device = _EvsatroDevices.CoDeSysDeviceHelper.GetDevice(obj.ProjectHandle, obj.ObjectGuid);
                    if (device.DeviceIdentification.Id == _EvsatroNx5000.DeviceIdentificationId)
                    {
                        IParameter pStartAddressSlave = _EvsatroConfigHelpers.ParameterHelper.GetConnectorParameter(0x80000005L, device.Connectors[0]);
                        IParameter masterProfibusAutoMapping = _EvsatroConfigHelpers.ParameterHelper.GetConnectorParameter(0x8000000CL, device.Connectors[0]);

                        // If Master is changing to Manual-Mapping then we need to store Address long enough to use it
                        if (masterProfibusAutoMapping != null && !bool.Parse(masterProfibusAutoMapping.Value))
                        {
                            _oldAddressOfSlaveDiag = int.Parse(pStartAddressSlave.Value, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the <see cref="GlobalDiagnosticsVariables.ObjectAddedInGvl"/> event from this <see cref="ProfibusRemapping"/>.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectEventArgs"/> instance containing the event data.</param>
        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            VerifyProfibusNetwork(e.ProjectHandle, e.ObjectGuid, _profibusMasterAdded, false);

            if (_EvsatroDevices.CoDeSysDeviceHelper.IsNoUI)
                OnApplicationIdle(sender, e);
        }

        /// <summary>
        /// Processes the pending Profibus changes if any.
        /// </summary>
        private void ProcessPendingProfibusChanges()
        {
            if (_profibusMasterAdded.Any() || _profibusMasterRemoved.Any() || _profibusMasterModified.Any())
            {
                // InRemapping stays true for the whole pass, allowing code that inspects it to
                // react to changes made here. An exception leaves it set and the wait form open.
                _EvsatroProfibusHelper.InRemapping = true; // start remapping

                OpenWaitForm();
                SetProgress(0);
                
                // Diagnostics sizes are stored before any list is drained, because
                // GetProfibusMasters clears _profibusMasterModified.
                StoreDiagnosticsSizesToMasters(_profibusMasterModified);

                // Order is removed, then added, then modified. Each pass packs diagnostic areas
                // contiguously from the master's start address.
                RemapProfibusNetworkToMaster(GetProfibusMasters(_profibusMasterRemoved));
                
                RemapProfibusNetworkToNewAddress(GetProfibusMasters(_profibusMasterAdded));

                RemapProfibusNetworkToMaster(GetProfibusMasters(_profibusMasterModified));
                
                SetProgress(100);
                CloseWaitForm();

                _EvsatroProfibusHelper.InRemapping = false; // finish remapping

                _EvsatroProfibusHelper.IsNeedRemapProfibusNetwork = false;
            }
        }

        /// <summary>
        /// Remap Profibus GDV to master in the list.
        /// </summary>
        /// <param name="profibusMasters">List of Profibus master <see cref="IMetaObjectStub"/>.</param>
        private void RemapProfibusNetworkToMaster(IEnumerable<IMetaObjectStub> profibusMasters)
        {
            List<IMetaObjectStub> _list = new List<IMetaObjectStub>(profibusMasters);
            if (_list.Count == 0)
            {
                return;
            }

            // Each master receives an equal slice of the 25 percent. For example, 2 masters get
            // 12.5 each.
            double progressStep = HighLevelPartOfProgressBar / _list.Count;
            double progressMaster = _currentWaitFormProgress;

            foreach (IMetaObjectStub mos in _list)
            {
                IDeviceObject device = _EvsatroObjectMgrHelper.GetObject(mos) as IDeviceObject;
                // The chain starts at %QB<start address> when one is set. Each slave with diagnostics must begin
                // where the previous one ended.
                int startAddress = GetStartAddressSlaveDiagnosticValue(device);
                _EvsatroIecVar.IecVariable prevEndIecVariable = startAddress != 0 ? new _EvsatroIecVar.IecVariable('Q', 'B', startAddress) : null;
                double progressSubMaster = _currentWaitFormProgress;

                List<IDeviceObject> childs = new List<IDeviceObject>(GetNX5001Descendants(mos));
                // With no children this gives Infinity, but the inner loop then never runs and
                // progress is reset right after it.
                double progressStepSub = progressStep / childs.Count;

                foreach (IDeviceObject child in childs)
                {
                    IncrementPercent(progressStepSub);

                    _EvsatroDeviceData.DevicesBase.DeviceDataBase di = _EvsatroDeviceData.Configuration.FindDevice(child.MetaObject);
                    if (di != null && di.DiagInfoSize != 0)
                    {
                        // Only slaves not already at the expected address are reassigned, which
                        // leaves an already-contiguous layout untouched.
                        if(prevEndIecVariable != null && !prevEndIecVariable.Equals(di.DiagInfo.Start))
                        {
                            OpenWaitForm();
                            GlobalDiagnosticsVariables.AssignDefaultAddress(di, prevEndIecVariable.Address);
                        }

                        // The next expected start is the byte after this slave's last diagnostic
                        // byte. For example, an end of %QB109 gives %QB110.
                        prevEndIecVariable = di.DiagInfo.End +1; // end is included, so go to next variable
                    }
                }

                // Progress is reset to the computed slice rather than the sum of the increments,
                // which cancels rounding drift.
                SetProgress(progressSubMaster + progressStep);
            }

            SetProgress(progressMaster + HighLevelPartOfProgressBar);
        }

        /// <summary>
        /// Remap Profibus GDV to master in the list to the new start address.
        /// </summary>
        /// <param name="profibusMasters">List of Profibus master <see cref="IMetaObjectStub"/>.</param>
        private void RemapProfibusNetworkToNewAddress(IEnumerable<IMetaObjectStub> profibusMasters)
        {
            List<IMetaObjectStub> _list = new List<IMetaObjectStub>(profibusMasters);
            if (_list.Count == 0)
            {
                return;
            }

            // A fixed 1 percent moves the bar visibly before the first master is processed.
            IncrementPercent(1);
            double progressStep = HighLevelPartOfProgressBar / _list.Count;
            double progressMaster = _currentWaitFormProgress;

            foreach (IMetaObjectStub mos in _list)
            {
                List<IDeviceObject> childs = new List<IDeviceObject>(GetNX5001Descendants(mos));
                bool existAnyPreviouslyMappedValue = false;
                
                IDeviceObject device = _EvsatroObjectMgrHelper.GetObject(mos) as IDeviceObject;

                _EvsatroIecVar.IecVariable prevEndIecVariable = null;
                _EvsatroIecVar.IecVariable firstMappedIecVariable = null;
                double progressSubMaster = _currentWaitFormProgress;
                // The progress step per slave is shared by the detection loop and the clearing
                // loop.
                double progressStepSub = progressStep / childs.Count;
                
                foreach (IDeviceObject child in childs)
                {
                    IncrementPercent(progressStepSub);

                    _EvsatroDeviceData.DevicesBase.DeviceDataBase di = _EvsatroDeviceData.Configuration.FindDevice(child.MetaObject);
                    if (di != null && di.DiagInfoSize != 0)
                    {
                       
                        // A gap between consecutive slaves means addresses were mapped before. The
                        // scan stops and the whole network is reassigned default addresses below.
                        if(prevEndIecVariable != null && !prevEndIecVariable.Equals(di.DiagInfo.Start))
                        {
                            existAnyPreviouslyMappedValue = true;
                            break;
                        }

                        if(firstMappedIecVariable == null)
                        {
                            // The first slave with diagnostics moves to the master's configured
                            // start address when one is set, meaning non-zero.
                            int address = GetStartAddressSlaveDiagnosticValue(device);
                            if(address != 0 && address != di.DiagInfo.Start.Address)
                            {
                                di.DiagInfo = _EvsatroConfigHelpers.DeviceHelper.MakeDiagAddress(address, di.DiagInfoSize);
                            }
                            firstMappedIecVariable = di.DiagInfo.Start;
                        }

                        prevEndIecVariable = di.DiagInfo.End + 1; // end is included, so go to next variable
                    }
                }
              
                if(existAnyPreviouslyMappedValue)
                {
                    // Clear mapping
                    OpenWaitForm();
                    // After clearing, the master's start address is taken from the first slave's
                    // new default address.
                    firstMappedIecVariable = null;

                    foreach (IDeviceObject child in childs)
                    {
                        IncrementPercent(progressStepSub);

                        _EvsatroDeviceData.DevicesBase.DeviceDataBase di = _EvsatroDeviceData.Configuration.FindDevice(child.MetaObject);
                        if (di != null && di.DiagInfoSize > 0)
                        {
                            GlobalDiagnosticsVariables.AssignDefaultAddress(di);
                            if (firstMappedIecVariable == null)
                            {
                                firstMappedIecVariable = di.DiagInfo.Start;
                            }
                        }
                    }
                }

                SetProgress(progressSubMaster + progressStep);
                // 0 is written when no slave has diagnostics.
                SetStartAddressSlaveDiagnosticValue(device.MetaObject, firstMappedIecVariable != null ? firstMappedIecVariable.Address : 0);
            }

            SetProgress(progressMaster + HighLevelPartOfProgressBar);
        }
    }
}
