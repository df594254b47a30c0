/*
 * Keeps the TaskCycle of each Modbus client or master drive in step with its child devices and
 * requests. Once all system instances exist, it follows primary project switches and moves its
 * TransactionCompleted subscription to the new project's structure. Each completed transaction is
 * filtered down to the drives touched by device nodes whose change is neither a modification nor a
 * move, either directly or through the nearest non-folder parent. Those drives are queued in a
 * shared pending list. The outermost handler drains the list, recomputing and saving each drive's
 * TaskCycle, while nested calls only append to it.
 */
using CodeBase;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Modbus.Client.Bindings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Modbus.Client
{
  //CMM55337    
  //This class subscribes events to update task cycle in devices
  [TypeGuid("{95DD07F6-5178-48fc-BC93-10179A87AD5C}")]
  [SystemInterface("Modbus.Client.TaskCycleUpdate")]
  public class TaskCycleUpdate
  {
    /// <summary>
    /// This is the project structure currently subscribed to; it is replaced on every primary
    /// project switch.
    /// </summary>
    private IProjectStructure4 _projectStruct;
    /// <summary>
    /// The three adapters load drives, their devices and their requests. InitAdapters creates all
    /// three together on first use.
    /// </summary>
    private DeviceAdapter _drivesAdapter;
    private DeviceAdapter _devicesAdapter;
    private DeviceAdapter _requestsAdapter;
    /// <summary>
    /// Holds the drives waiting for a TaskCycle update. If the list is non-empty on entry, an outer
    /// handler is already draining it.
    /// </summary>
    private List<IMetaObjectStub> _pendingDevices;

    public TaskCycleUpdate()
    {
      ComponentManager.Singleton.AllSystemInstancesCreated += OnAllSystemInstancesCreated;
      _pendingDevices = new List<IMetaObjectStub>();
    }

    //CMM55337    
    //This method updates the TaskCycle.
    //The logic of change the TaskCycle is the better polling from all the requests. 
    //The TaskCycle is limited by the lowest CommunicationTimeout of all devices linked to the drive/master.
    private void UpdateTaskCycle(int projectHandle, Guid objectGuid)
    {
      var metaObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid);

      // If the object is not a Modbus drive, nothing is computed or saved.
      var modbusBinding = _drivesAdapter.LoadDevices(metaObject).FirstOrDefault() as BaseModbusBinding;
      if (modbusBinding == null)
      {
        return;
      }

      var devices = _devicesAdapter.LoadDevices(projectHandle, metaObject.SubObjectGuids, false).Cast<BaseModbusDeviceBinding>();
      var requests = _requestsAdapter.LoadDevices(projectHandle, metaObject.SubObjectGuids, false).Cast<BaseRequestBinding>();

      // Both values start at Int32.MaxValue, so the first valid child value always replaces them.
      int communicationTimeout = Int32.MaxValue;
      int polling = Int32.MaxValue;
      int oldTaskCycle = modbusBinding.TaskCycle;
      bool valuesChanged = false; // This flag is set to true if any of the values have changed, etc. Polling, CommTO, etc.
      
      var propDesc = _drivesAdapter.GetPropertyDescription(modbusBinding.GetType(), "TaskCycle");

      //CommunicationTimeOut
      foreach (var device in devices)
      {
        // Values that the adapter's verifier rejects for the property are ignored when looking for
        // the minimum.
        if (_devicesAdapter.Verifier(device, "CommunicationTimeOut") == null && device.CommunicationTimeOut < communicationTimeout)
        {
          communicationTimeout = device.CommunicationTimeOut;
          valuesChanged = true;
        }
      }

      //Polling
      foreach (var request in requests)
      {
        if (_requestsAdapter.Verifier(request, "Polling") == null && request.Polling < polling)
        {
          polling = request.Polling;
          valuesChanged = true;
        }
      }

      if (valuesChanged)
      {
        // Client drives take a third of the fastest polling and master drives a fifth. For
        // example, polling 300 gives 100 for a client and 60 for a master, and a device timeout of
        // 80 then lowers the client value to 80. If there are devices but no valid requests,
        // polling stays Int32.MaxValue, so the timeout decides.
        var taskCycleValue = modbusBinding is ModbusClientBinding ? (int)(polling / 3.0) : (int)(polling / 5.0);
        taskCycleValue = taskCycleValue > communicationTimeout ? communicationTimeout : taskCycleValue;
        // The bounds are parsed invariantly from the property description. The maximum is applied
        // before the minimum, so the minimum wins if the two conflict.
        var minimumValue = Int32.Parse(propDesc.MinValue, CultureInfo.InvariantCulture);
        var maximumValue = Int32.Parse(propDesc.MaxValue, CultureInfo.InvariantCulture);
        taskCycleValue = Math.Min(taskCycleValue, maximumValue);
        taskCycleValue = Math.Max(taskCycleValue, minimumValue);
        modbusBinding.TaskCycle = taskCycleValue;       
      }
      else
      {
        // When no valid timeout or polling was found, the property's default value is used.
        modbusBinding.TaskCycle = Convert.ToInt32(propDesc.DefaultValue, CultureInfo.InvariantCulture);
      }
      //We only want to write if the value has really changed
      if (oldTaskCycle != modbusBinding.TaskCycle)
      {
        _drivesAdapter.SaveDevice(modbusBinding);
      }
    }

    private void OnAllSystemInstancesCreated(object sender, EventArgs e)
    {
      SystemInstances.Engine.Projects.PrimaryProjectSwitched += OnPrimaryProjectSwitched;
    }

    private void InitAdapters()
    {
      if (_drivesAdapter == null)
      {
        _drivesAdapter = new DeviceAdapter();
        _drivesAdapter.AddDeviceBindType(typeof(ModbusClientBinding));
        _drivesAdapter.AddDeviceBindType(typeof(ModbusMasterBinding));

        _devicesAdapter = new DeviceAdapter();
        _devicesAdapter.AddDeviceBindType(typeof(ModbusClientDeviceBinding));
        _devicesAdapter.AddDeviceBindType(typeof(ModbusMasterDeviceBinding));

        _requestsAdapter = new DeviceAdapter();
        _requestsAdapter.AddDeviceBindType(typeof(ModbusClientDeviceRequestBinding));
        _requestsAdapter.AddDeviceBindType(typeof(ModbusMasterDeviceRequestBinding));
      }
    }

    private void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
    {
      // The handler is detached from the old project's structure first, so a project that has been
      // switched away no longer triggers updates.
      if (_projectStruct != null)
      {
        _projectStruct.TransactionCompleted -= OnProjectStructureTransactionCompleted;
        _projectStruct = null;
      }

      if (newProject != null)
      {
        // The object manager is cast to IObjectManager8 to obtain the structure, which is used as
        // an IProjectStructure4 for its TransactionCompleted event.
        _projectStruct = (SystemInstances.ObjectMgr as IObjectManager8).GetProjectStructure(
                           newProject.Handle) as IProjectStructure4;
        _projectStruct.TransactionCompleted += OnProjectStructureTransactionCompleted;
      }
    }

    private void OnProjectStructureTransactionCompleted(object sender, PSChangedEventArgs e)
    {
      //if there are pending devices, an other transation is being processed.
      var hasPendingDevices = _pendingDevices.Count > 0;
      try
      {
        //CMM55858
        //Fix the issue with devices not updated when the delete transation is real.
        var metaObjects = FilterChanges(e.Changes);
        // FilterChanges is enumerated here. Union merges the new drives into the queue without
        // duplicates, so a drive touched twice is updated once.
        _pendingDevices = _pendingDevices.Union(metaObjects).Distinct().ToList();

        var newDeviceAffected = _pendingDevices.Count > 0;

        if ((!hasPendingDevices) && (newDeviceAffected))
        {
          // Drives appended by a nested call while UpdateTaskCycle runs are also picked up by this
          // loop.
          while (_pendingDevices.Count > 0)
          {
            //Process last pending device.
            var affectedDevice = _pendingDevices.Last();
            var changeProjectHandle = affectedDevice.ProjectHandle;
            var changeGuid = affectedDevice.ObjectGuid;
            //CMM56858
            //avoid update not existing devices
            if (SystemInstances.ObjectMgr.ExistsObject(changeProjectHandle, changeGuid))
            {
              UpdateTaskCycle(changeProjectHandle, changeGuid);
            }
            // The drive is removed even when it no longer exists, so a deleted drive cannot stall
            // the loop.
            _pendingDevices.Remove(affectedDevice);
          }
        }
      }
      finally
      {
        //Only clear the devices if it is the one who initilize it.
        if (!hasPendingDevices)
        {
          // This runs even if an update throws, so the next transaction does not read leftover
          // entries as an outer handler still running.
          _pendingDevices.Clear();
        }
      }
      
    }

    private IEnumerable<IMetaObjectStub> FilterChanges(IEnumerable<IPSChange> changes)
    {
      // FilterModbus needs the adapters. The returned sequence is lazy and calls FilterModbus only
      // when the caller enumerates it.
      InitAdapters();

      var affectedDevices = changes.Select(change => new
                                           {
                                             change,
                                             objectRef = FilterModbus(change)
                                           })
                                   .Where(b => b.objectRef != null)
                                   .Select(b=>b.objectRef);

      return affectedDevices;
    }

    private IMetaObjectStub FilterModbus(IPSChange change)
    {
      if (change.Action != PSChangeAction.Modified &&
          change.Action != PSChangeAction.Moved &&
          typeof(_3S.ElreVia.DeviceObject.IDeviceObject).IsAssignableFrom(change.AffectedNode.ObjectType))
      {
        var affectedNode = change.AffectedNode;
        var affectedMos = SystemInstances.ObjectMgr.GetMetaObjectStub(affectedNode.ProjectHandle, affectedNode.ObjectGuid);

        if (_drivesAdapter.IsValidDevice(affectedMos))
        {
          return affectedMos;
        }
        else
        {
          // Otherwise, the change is credited to the nearest non-folder ancestor if that ancestor
          // still exists and is a drive; for example, a request removed from a folder under a
          // drive updates that drive.
          var parent = GetFirstParentNoFolder(affectedNode);
          if ((parent != null) && (SystemInstances.ObjectMgr.ExistsObject(parent.ProjectHandle,parent.ObjectGuid)))
          {
             var mos = SystemInstances.ObjectMgr.GetMetaObjectStub(parent.ProjectHandle, parent.ObjectGuid);
             if (_drivesAdapter.IsValidDevice(mos))
             {
               return mos;
             }
           }
        }
      }
      return null;
    }

    IPSNode GetFirstParentNoFolder(IPSNode node)
    {
      //CMM56116: removed filter by DeviceObject because of folders
      node = node.ParentNode;
      // Folders are skipped, and null is returned when no non-folder ancestor is found.
      while ((node != null) && (node.IsFolder))
      {
        node = node.ParentNode;
      }
      return node;
    }
  }
}
