/*
 * Watches the object manager for Profibus devices being added, removed or edited. It queues the
 * affected masters in three pending sets, and on the next application idle it reassigns slave
 * diagnostic addresses so each master's slaves form a contiguous chain. The event handlers only
 * record masters, through VerifyProfibusNetwork. OnApplicationIdle empties the sets in a fixed
 * order: it stores diagnostic sizes for modified masters, rechains removed ones, resolves
 * conflicts for added ones, then rechains modified ones. Without a UI, the add and remove handlers
 * run that pass at once. A wait form opens only when an address actually changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;

// 3S Dependencies
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

// Evsatro Dependencies
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using static Evsatro.Devices.ProfibusHelper;

namespace Evsatro.DiagramEditor.Plugin
{
  [SystemInterface("ProfibusRemapping")]
  [TypeGuid("{aa54c4fb-4f8b-4314-9d43-baf178cc325e}")]
  public class ProfibusRemapping
  {
    /// <summary>
    /// Share of the progress bar that each remapping pass uses. A pass splits it evenly across its
    /// masters, and each master's share is split again across that master's descendants.
    /// </summary>
    const double HighLevelPartOfProgressBar = 25.0;
    /// <summary>
    /// Start address captured by OnObjectModifying before an edit and compared by OnObjectModified
    /// after it. It is only meaningful between those two events.
    /// </summary>
    int _oldAddressOfSlaveDiag;
    /// <summary>
    /// Pending masters queued by the event handlers. GetProfibusMasters clears each set when
    /// OnApplicationIdle drains it.
    /// </summary>
    ProfibusMasterList _profibusMasterAdded;
    ProfibusMasterList _profibusMasterRemoved;
    ProfibusMasterList _profibusMasterModified;
    WaitForm _waitForm;
    double _currentWaitFormProgress;

    #region Constructor
    public ProfibusRemapping()
    {
      _profibusMasterAdded = new ProfibusMasterList();
      _profibusMasterRemoved = new ProfibusMasterList();
      _profibusMasterModified = new ProfibusMasterList();
      SystemInstances.ObjectMgr.ObjectModifying += OnObjectModifying;
      SystemInstances.ObjectMgr.ObjectModified += OnObjectModified;
      SystemInstances.ObjectMgr.ObjectRemoved += OnObjectRemoved;
      GlobalDiagnosticsVariables.ObjectAddedInGvl += OnObjectAdded;
      // Hooking Application.Idle lets several edits made in one UI action collect in the sets, so
      // each master is remapped once per idle pass.
      Application.Idle += OnApplicationIdle;
    }
    #endregion

    /// <summary>
    /// Keyed by master GUID, so a master reached through several events or devices is held only
    /// once.
    /// </summary>
    class ProfibusMasterList : SortedList<Guid, IMetaObjectStub> { }

    #region Static Public Methods
    /// <summary>
    /// Lazily yields the devices attached to the parent's connector that matches both the interface
    /// and the role.
    /// </summary>
    public static IEnumerable<IDeviceObject> GetChildren(IDeviceObject parent, string connectorInterface, ConnectorRole connectorRole)
    {
      foreach (IDeviceObject child in ProfibusHelper.GetChildren(parent.MetaObject.ProjectHandle, GetConnector(parent, connectorInterface, connectorRole)))
        yield return child;
    }
    #endregion

    #region Events
    void OnObjectAdded(object sender, ObjectEventArgs e)
    {
      // device added to GVL
      VerifyProfibusNetwork(e.ProjectHandle, e.ObjectGuid, _profibusMasterAdded, false);
      if (CoDeSysDeviceHelper.IsNoUI) OnApplicationIdle(sender, e);
    }
    void OnObjectModifying(object sender, ObjectEventArgs e)
    {
      // Skipped during a device update, so no address is captured for that modification.
      if (CoDeSysDeviceHelper.IsUpdateDevice) return;
      IMetaObjectStub metaObjectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
      if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType)) // device inherit IDeviceObject
      {
        IDeviceObject device = CoDeSysDeviceHelper.GetDevice(metaObjectStub.ProjectHandle, metaObjectStub.ObjectGuid);
        if (device.DeviceIdentification.Id == NX5001.DeviceIdentificationId)
        {
          // The start-address value is saved only when the generated flag exists and parses as
          // false. Boolean.Parse throws on text other than true or false in any casing.
          var startAddress = ParameterHelper.GetConnectorParameter(2147483653L, device.Connectors[0]);
          var isAddressGenereted = ParameterHelper.GetConnectorParameter(2147483660L, device.Connectors[0]);
          if ((isAddressGenereted != null) && !Boolean.Parse(isAddressGenereted.Value))
            _oldAddressOfSlaveDiag = Int32.Parse(startAddress.Value, CultureInfo.InvariantCulture);
        }
      }
    }
    void OnObjectModified(object sender, ObjectModifiedEventArgs e)
    {
      if ((e.Editor != null) && e.Editor.GetType().Name == "DeviceEditor") // if the device editor
      {
        IMetaObjectStub metaObjectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
        if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType)) // device inherit IDeviceObject
        {
          IDeviceObject device = CoDeSysDeviceHelper.GetDevice(metaObjectStub.ProjectHandle, metaObjectStub.ObjectGuid);
          if (device.DeviceIdentification.Id == NX5001.DeviceIdentificationId)
          {
            var startAddress = ParameterHelper.GetConnectorParameter(2147483653L, device.Connectors[0]);
            var isAddressGenereted = ParameterHelper.GetConnectorParameter(2147483660L, device.Connectors[0]);
            // The flag is set when the address text differs from the captured value. For example,
            // 100 was captured and the parameter now reads "120", so isAddressGenereted becomes
            // "TRUE". The comparison is on text, so "0100" would also count as a change.
            if ((isAddressGenereted != null) && (startAddress != null) && !Boolean.Parse(isAddressGenereted.Value))
              if (_oldAddressOfSlaveDiag.ToString(CultureInfo.InvariantCulture) != startAddress.Value)
                isAddressGenereted.Value = "TRUE";
          }
        }
      }
      // During a project update, modifications are queued only while the Profibus part is being
      // updated.
      if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating && !Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsProfibusUpdating) return;
      // includeMaster is true here, so editing a master itself queues that master.
      VerifyProfibusNetwork(e.ProjectHandle, e.ObjectGuid, _profibusMasterModified, true);
    }
    void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
    {
      // Uses the removed object's metaobject from the event arguments instead of reading it again
      // by GUID. The parent walk in GetProfibusMaster still needs the parent to exist.
      VerifyProfibusNetwork(e.MetaObject, _profibusMasterRemoved, false);
      if (CoDeSysDeviceHelper.IsNoUI) OnApplicationIdle(sender, e);
    }
    /// <summary>
    /// Each pass reads from sets that the handlers may refill after this call; GetProfibusMasters
    /// clears a set as it is read.
    /// </summary>
    void OnApplicationIdle(object sender, EventArgs e)
    {
      ProfibusHelper.InRemapping = true;
      // Progress restarts at 0, and each non-empty pass adds 25, so the bar ends at 75 at most
      // when all three passes run.
      SetProgress(0);
      // Runs before the sets are drained, because the modified set is cleared only by the later
      // RemapProfibusNetworkToMaster call.
      StoreDiagnosticsSizesToMasters(_profibusMasterModified);
      RemapProfibusNetworkToMaster(GetProfibusMasters(_profibusMasterRemoved));
      RemapProfibusNetworkToNewAddress(GetProfibusMasters(_profibusMasterAdded));
      RemapProfibusNetworkToMaster(GetProfibusMasters(_profibusMasterModified));
      CloseWaitForm();
      ProfibusHelper.InRemapping = false;
      ProfibusHelper.IsNeedRemapProfibusNetwork = false;
    }
    #endregion

    #region Static Private Methods
    static void VerifyProfibusNetwork(int projectHandle, Guid objectGuid, ProfibusMasterList profibusMasterList, bool includeMaster)
    {
      VerifyProfibusNetwork(SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid), profibusMasterList, includeMaster);
    }
    static void VerifyProfibusNetwork(IMetaObject metaObject, ProfibusMasterList profibusMasterList, bool includeMaster)
    {
      IDeviceObject deviceProfibus = metaObject.Object as IDeviceObject;
      // Logical devices are ignored; only physical devices lead to a master.
      if (deviceProfibus != null && !(deviceProfibus as ILogicalDevice).IsLogical) // get real device
      {
        int[] deviceCategories = deviceProfibus.DeviceInfo.Categories;
        bool isProfibus = IsProfibus(deviceCategories);
        bool isProfibusMaster = IsProfibusMaster(deviceCategories);
        bool isProfibusRight = IsProfibusRedundantRightSide(deviceProfibus);
        // Generic modules are excluded; other module kinds continue to the master lookup.
        bool isProfibusModule = IsProfibusModule(deviceCategories) ? IsProfibusGenericModule(deviceProfibus) : false;
        // Queues the owning master for a Profibus slave or non-generic module. A master itself is
        // queued only when includeMaster is true, and redundant right-side devices are never
        // queued.
        if (isProfibus && !isProfibusModule && (!isProfibusMaster || includeMaster) && !isProfibusRight)
        {
          var deviceMasterMos = GetProfibusMaster(deviceProfibus);
          if (deviceMasterMos != null)
            AddProfibusMaster(profibusMasterList, deviceMasterMos);
        }
      }
    }
    // Get the master from the device identification
    static IMetaObjectStub GetProfibusMaster(IDeviceObject deviceProfibus)
    {
      // Climbs parent links recursively until it finds a Profibus master. For example, module →
      // slave → master takes two recursive calls. It returns null when a parent no longer exists
      // or the walk reaches a non-Profibus device.
      if (deviceProfibus != null)
      {
        int[] deviceCategories = deviceProfibus.DeviceInfo.Categories;
        bool isProfibus = IsProfibus(deviceCategories);
        bool isProfibusMaster = IsProfibusMaster(deviceCategories);
        if (isProfibus && !isProfibusMaster) // if a module or a slave
        {
          int deviceProjectHandle = deviceProfibus.MetaObject.ProjectHandle;
          Guid deviceProfibusMasterGuid = deviceProfibus.MetaObject.ParentObjectGuid;
          if (SystemInstances.ObjectMgr.ExistsObject(deviceProjectHandle, deviceProfibusMasterGuid)) // if the parent exists
            return GetProfibusMaster(SystemInstances.ObjectMgr.GetObjectToRead(deviceProjectHandle, deviceProfibusMasterGuid).Object as IDeviceObject);
        }
        else if (isProfibus && isProfibusMaster)
          return ObjectMgrHelper.GetMetaObjectStub(deviceProfibus.MetaObject);
      }
      return null;
    }

    /// <summary>
    /// Yields nothing unless the stub is an NX5001. Otherwise it goes depth first: each slave, then
    /// that slave's descendants. This order sets the order of the address chain.
    /// </summary>
    static IEnumerable<IDeviceObject> GetNX5001Descendants(IMetaObjectStub nx5001Mos)
    {
      IDeviceObject nx5001 = ObjectMgrHelper.GetObject(nx5001Mos) as IDeviceObject;
      int projectHandle = nx5001Mos.ProjectHandle;
      if ((nx5001 != null) && (nx5001.DeviceIdentification.Id == NX5001.DeviceIdentificationId))
        foreach (IDeviceObject slaveDevice in GetChildren(nx5001, "Common.DP", ConnectorRole.Parent))
          {
            yield return slaveDevice;
          
            foreach (IDeviceObject i in GetSlaveDescendants((IDeviceObject)slaveDevice))
              yield return i;
          }
    }
    

    #region Common helpers

    static IConnector GetConnector(IDeviceObject device, string connectorInterface, ConnectorRole connectorRole)
    {
      return ProfibusHelper.GetConnector(device, connector => connector.Interface == connectorInterface && connector.ConnectorRole == connectorRole);
    }
    /// <summary>
    /// Returns 0 when the connector or parameter is missing or the value does not parse. Callers
    /// treat 0 as "no start address stored".
    /// </summary>
    static int GetStartAddressSlaveDiagnosticValue(IDeviceObject profibusMaster)
    {
      IConnector connectorCytatro = GetConnector(profibusMaster, "Nexto.CYTATRO", ConnectorRole.Child);
      if (connectorCytatro != null)
      {
        IParameter cytatroDeviceDescription = ParameterHelper.GetConnectorParameter(2147483653L, connectorCytatro);
        if (cytatroDeviceDescription != null)
        {
          Int32 address = 0;
          if (!Int32.TryParse(cytatroDeviceDescription.Value, out address))
            return 0;
          return address;
        }
      }
      return 0;
    }
    /// <summary>
    /// Opens the master for modification and writes the new address only if its text differs. If
    /// the generated flag is true, it first asks the user and keeps the old value on No. SetObject
    /// is called on every path, with isModified telling whether a value was written.
    /// </summary>
    static void SetStartAddressSlaveDiagnosticValue(IMetaObject profibusMasterMo, Int32 address)
    {
      IDeviceObject profibusMaster = SystemInstances.ObjectMgr.GetObjectToModify(profibusMasterMo).Object as IDeviceObject;
      IConnector connectorCytatro = GetConnector(profibusMaster, "Nexto.CYTATRO", ConnectorRole.Child);
      bool isModified = false;
      if (connectorCytatro != null)
      {
        IParameter connectorParameter = ParameterHelper.GetConnectorParameter(2147483653L, connectorCytatro);
        if (null != connectorParameter)
        {
          string newValue = address.ToString(CultureInfo.InvariantCulture);
          if (String.CompareOrdinal(connectorParameter.Value, newValue) != 0)
          {
            var result_1 = DialogResult.Yes;
            var parameter = ParameterHelper.GetConnectorParameter(2147483660L, profibusMaster.Connectors[0]);
            if ((parameter != null) && Boolean.Parse(parameter.Value))
            {
              result_1 = VeltebexMessageBox.ShowQuestion(Strings.PROFIBUS_Start_Address_Slave, Strings.PROFIBUSMasterConfig_Title, MessageBoxButtons.YesNo);
            }
            if (result_1 == DialogResult.Yes)
            {
              connectorParameter.Value = newValue;
              isModified = true;
            }
          }
        }
      }
      SystemInstances.ObjectMgr.SetObject(profibusMaster.MetaObject, isModified, null);
    }

    /// <summary>
    /// The first stub queued for a GUID is kept; later ones are ignored.
    /// </summary>
    static void AddProfibusMaster(ProfibusMasterList list, IMetaObjectStub profibusMasterMos)
    {
      if (!list.ContainsKey(profibusMasterMos.ObjectGuid))
        list.Add(profibusMasterMos.ObjectGuid, profibusMasterMos);
    }
    /// <summary>
    /// Copies and clears the set when enumeration starts, then drops masters that no longer exist.
    /// The body runs lazily, so the set is cleared only when a caller enumerates the result.
    /// </summary>
    static IEnumerable<IMetaObjectStub> GetProfibusMasters(ProfibusMasterList list)
    {
      var lst = new List<IMetaObjectStub>(list.Values);
      list.Clear();
      foreach (IMetaObjectStub i in lst)
        if (SystemInstances.ObjectMgr.ExistsObject(i.ProjectHandle, i.ObjectGuid))
          yield return i;
    }

    // assign to master with slaves the sizes of diagnostics on diag variables from slave
    static void StoreDiagnosticsSizesToMasters(ProfibusMasterList profibusMasters)
    {
      // Modified masters without subobjects still get a list of 125 zeros.
      var profibusMastersList = new List<IMetaObjectStub>(profibusMasters.Values);
      if (profibusMastersList.Count == 0) return;
      int diagSize = 0;
      IDeviceObject device = null;
      foreach (var profibusMasterMos in profibusMastersList)
      {

        var list = new List<int>();
        if (SystemInstances.ObjectMgr.ExistsObject(profibusMasterMos.ProjectHandle, profibusMasterMos.ObjectGuid))
        {
          device = SystemInstances.ObjectMgr.GetObjectToRead(profibusMasterMos.ProjectHandle, profibusMasterMos.ObjectGuid).Object as IDeviceObject;
          foreach (var guid in profibusMasterMos.SubObjectGuids){
            // Collects one diagnostic size per subobject, in subobject order.
            diagSize = GetInternalDiagnosticsSize((IDeviceObject)SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, guid).Object);
            list.Add(diagSize);
          }
          // Pads the list with zeros up to 125 entries; a list that is already longer is left as
          // is.
          if(list.Count < 125)
          {
            while(list.Count < 125) {
              list.Add(0);            
            }
          }
          SetDiagnosticsSizesList(device, list);
        }
      }
    }

    #endregion

    #region WaitForm management
    void OpenWaitForm()
    {
      // Opened lazily, only when a remap really moves an address, and never without a UI.
      if (_waitForm == null && !CoDeSysDeviceHelper.IsNoUI)
      {
        _waitForm = new WaitForm();
        _waitForm.Show(SystemInstances.FrameForm.Handle, String.Format(CultureInfo.InvariantCulture, Strings.ProfibusRemapping_WaitForRemapping, ProductOEMCustomization.Name));
        // Shows the progress already accumulated before the form existed.
        SetWaitFormProgress();
      }
    }
    void CloseWaitForm()
    {
      if (_waitForm != null && !CoDeSysDeviceHelper.IsNoUI)
      {
        _waitForm.CloseDelayed();
        _waitForm = null;
      }
    }
    void SetWaitFormProgress()
    {
      if (_waitForm != null) _waitForm.ProgressBar = (int)_currentWaitFormProgress;
    }
    void SetProgress(double value)
    {
      _currentWaitFormProgress = value;
      SetWaitFormProgress();
    }
    void IncrementPercent(double value)
    {
      _currentWaitFormProgress += value;
      SetWaitFormProgress();
    }
    #endregion
    #endregion

    #region Private Methods
    /// <summary>
    /// Rechains the diagnostics of each master's descendants so that every device starts right
    /// after the previous one. Only devices whose start differs from the expected address are
    /// moved.
    /// </summary>
    void RemapProfibusNetworkToMaster(IEnumerable<IMetaObjectStub> profibusMasters)
    {
      var profibusMastersList = new List<IMetaObjectStub>(profibusMasters);
      if (profibusMastersList.Count == 0) return;
      // Example: with 2 masters each gets 12.5. A master with 5 descendants then adds 2.5 per
      // device; with no descendants that share is never used.
      double percent = HighLevelPartOfProgressBar / profibusMastersList.Count;
      double currJobProgress = _currentWaitFormProgress;
      
      foreach (IMetaObjectStub profibusMasterMos in profibusMastersList) // from master
      {
        IDeviceObject profibusMaster = ObjectMgrHelper.GetObject(profibusMasterMos) as IDeviceObject;
        
        // Chaining starts at the master's stored start address in the %Q byte area, when one is
        // stored (0 means none).
        Int32 startAddress = GetStartAddressSlaveDiagnosticValue(profibusMaster);
        var previousDiagSlave = startAddress != 0 ? new IecVariable('Q', 'B', startAddress) : null;
        // remap each slave
        double currMasterProgress = _currentWaitFormProgress;
        var deviceDescendants = new List<IDeviceObject>(GetNX5001Descendants(profibusMasterMos));
        double percentDiagStartAddress = (percent / deviceDescendants.Count);
        foreach (IDeviceObject deviceDescendant in deviceDescendants)
        {
          IncrementPercent(percentDiagStartAddress);
          DeviceDataBase deviceData = Configuration.FindDevice(deviceDescendant.MetaObject);
          if ((deviceData != null) && (deviceData.DiagInfoSize != 0))
          {
            // Without a stored start address, the first device with diagnostics keeps its address
            // and anchors the chain.
            if ((previousDiagSlave != null) && !previousDiagSlave.Equals(deviceData.DiagInfo.Start))
            {
              OpenWaitForm();
              GlobalDiagnosticsVariables.AssignDefaultAddress(deviceData, previousDiagSlave.Address);
            }
            // The next expected start is one after this device's End. For example, a device
            // spanning 100 to 103 expects the next one at 104.
            previousDiagSlave = deviceData.DiagInfo.End + 1;
          }
        }
        // Snaps progress to the master's exact share, whatever the per-device increments added up
        // to.
        SetProgress(currMasterProgress + percent);
      }
      SetProgress(currJobProgress + HighLevelPartOfProgressBar);
    }
    /// <summary>
    /// For newly added slaves, first checks whether the existing diagnostic addresses already chain
    /// without gaps. If they don't, every device gets a default address. Either way, the chain's
    /// first start is written back to the master.
    /// </summary>
    void RemapProfibusNetworkToNewAddress(IEnumerable<IMetaObjectStub> profibusMasters)
    {
      var profibusMastersList = new List<IMetaObjectStub>(profibusMasters);
      
      if (profibusMastersList.Count == 0) return;
      double percent = HighLevelPartOfProgressBar / profibusMastersList.Count;
      double currJobProgress = _currentWaitFormProgress;

      foreach (IMetaObjectStub profibusMasterMos in profibusMastersList)
      {
        // first search for a new address but like it is independent
        var deviceDescendants = new List<IDeviceObject>(GetNX5001Descendants(profibusMasterMos));
        bool isAddressConflict = false;
        IDeviceObject profibusMaster = ObjectMgrHelper.GetObject(profibusMasterMos) as IDeviceObject;
        IecVariable previousDiagSlave = null;
        IecVariable slaveStartDiagAddress = null;
        foreach (IDeviceObject deviceDescendant in deviceDescendants)  // from master
        {
          DeviceDataBase deviceData = Configuration.FindDevice(deviceDescendant.MetaObject);
          if ((deviceData != null) && deviceData.DiagInfoSize != 0)
          {
           
            // A gap or overlap with the previous device stops the scan and triggers full
            // reassignment.
            if ((slaveStartDiagAddress != null) && !slaveStartDiagAddress.Equals(deviceData.DiagInfo.Start))
            {
              
              isAddressConflict = true;
              break;
            }
            
            // Only the first device with diagnostics is moved to the master's stored start, when
            // one is stored and differs. previousDiagSlave then keeps the chain's first address.
            if (previousDiagSlave == null)
            {
              // first slave, check if previous address is busy                           
              Int32 previousAddress = GetStartAddressSlaveDiagnosticValue(profibusMaster);
              
              // compare the previous address with the NX5001
              if ((previousAddress != 0) && (previousAddress != deviceData.DiagInfo.Start.Address))
                deviceData.DiagInfo = DeviceHelper.MakeDiagAddress(previousAddress, deviceData.DiagInfoSize);
              previousDiagSlave = deviceData.DiagInfo.Start;
            }
            slaveStartDiagAddress = deviceData.DiagInfo.End + 1;
          }
        }
        // Reassignment uses GlobalDiagnosticsVariables defaults for each device, and the first
        // device's new start becomes the address stored on the master.
        if (isAddressConflict)
        {
          OpenWaitForm();
          // find the next available address
          previousDiagSlave = null;
          double currentMasterProgress = _currentWaitFormProgress;
          double percentTotalAddresses = percent / deviceDescendants.Count;
          foreach (IDeviceObject deviceDescendant in deviceDescendants)
          {
            IncrementPercent(percentTotalAddresses);
            DeviceDataBase deviceData = Configuration.FindDevice(deviceDescendant.MetaObject);
            if ((deviceData != null) && deviceData.DiagInfoSize > 0)
            {
              GlobalDiagnosticsVariables.AssignDefaultAddress(deviceData);
              if (previousDiagSlave == null)
                previousDiagSlave = deviceData.DiagInfo.Start;
            }
          }
          SetProgress(currentMasterProgress +percent);
        }
        // mettre à jour le NX5001 
        SetStartAddressSlaveDiagnosticValue(profibusMaster.MetaObject, previousDiagSlave != null ? previousDiagSlave.Address : 0);
      }
      SetProgress(currJobProgress + HighLevelPartOfProgressBar);
    }
    #endregion
  }
}
