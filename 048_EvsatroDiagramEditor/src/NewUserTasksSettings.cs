/*
 * Applies default settings to user tasks created by the add-object command, and stops deletion of
 * the task serving as the EtherCAT bus cycle task. Handlers are wired once all system instances
 * exist, and the add flow relies on event order. CommandExecuting sets _isInCommand for the
 * add-object command, ObjectAdded records the project and GUID of each task added while the flag
 * is set, and CommandExecuted applies defaults to the recorded task and clears the flag. A command
 * that throws clears the flag through CommandRaisedException instead.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core;
using _3S.ElreVia.TaskConfig;
using CodeBase.Extensions;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Devices;
using CodeBase.Guids;
using CodeObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using System.Globalization;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// Implementation of ISystemInstanceRequiresInitialization
    /// </summary>
    [TypeGuid("{ab357c04-ca4b-49e3-abfe-68aec9dbe0e0}")]
    [SystemInterface("Evsatro.DiagramEditor.NewUserTasksSettings")]
    public class NewUserTasksSettings : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// True only between the start of the add-object command and its completion or exception;
        /// ObjectAdded ignores objects outside that window.
        /// </summary>
        private bool _isInCommand = false;
        /// <summary>
        /// Project and GUID of the most recent task added during the command; a command adding
        /// several tasks leaves only the last one here.
        /// </summary>
        private int _projectHandle;
        private Guid _objectGuid;

        #region ISystemInstanceRequiresInitialization Implementation

        public void OnAllSystemInstancesAvailable()
        {
            AP.ObjectManager.ObjectAdded += OnObjectAdded;
            AP.ObjectManager.ObjectRemoving += ObjectMgr_ObjectRemoving;
            AP.CommandManager.CommandExecuted += OnCommandExecuted;
            AP.CommandManager.CommandExecuting += OnCommandExecuting;
            AP.CommandManager.CommandRaisedException += OnCommandRaisedException;
        }

        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            if (_isInCommand)
            {
                var stub = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
                if (typeof(ITaskObject).IsAssignableFrom(stub.ObjectType))
                {
                    _projectHandle = e.ProjectHandle;
                    _objectGuid = e.ObjectGuid;
                }
            }
        }

        /// <summary>
        /// Cache the information of the executing command to later check if the task added by the 
        /// command is a user task.
        /// </summary>
        private void OnCommandExecuting(object sender, CommandExecutingEventArgs e)
        {
            if (e.CommandGuid == CommandGuids.AddObjectListCommandGuid)
            {
                _isInCommand = true;
            }
        }

        private void ObjectMgr_ObjectRemoving(object sender, ObjectCancelEventArgs e)
        {
            // Removals during a project update are never blocked.
            if (Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
            {
                return;
            }

            IMetaObject taskObject = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);

            // Non-task objects, and entries whose object is not loaded, pass through unchecked.
            if (taskObject.Object == null || taskObject.Object as ITaskObject == null)
            {
                return;
            }

            // Projects without an EtherCAT connector have no bus cycle task to protect.
            IConnector busConnector = EthercatHelper.GetConnecotrEtherCAT(e.ProjectHandle);
            if (busConnector == null)
            {
                return;
            }

            IConnector2 busConnectorTD = ParameterHelper.GetConnector(EthercatHelper.GetEthercatMO(busConnector).Object as IDeviceObject, 64) as IConnector2;

            //cache the driver information for the update
            EthercatHelper.UpdateBusCycleTaskInformation(busConnectorTD);
            IDriverInfo5 driverInfo = busConnectorTD.DriverInfo as IDriverInfo5;

            // With no bus cycle task set, the removal proceeds.
            if (driverInfo.BusCycleTaskGuid == Guid.Empty)
            {
                return;
            }
            if (e.ObjectGuid.Equals(driverInfo.BusCycleTaskGuid))
            {
                // Cancelling with an exception whose message names the task vetoes the removal;
                // any other task goes through.
                e.Cancel(new Exception(string.Format(CultureInfo.InvariantCulture, Strings.NewUserTasksSettings_TaskInUse, taskObject.Name)));
            }
        }

        private void OnCommandRaisedException(object sender, CommandExceptionEventArgs e)
        {
            // Resets the flag so a failed add-object command does not make later, unrelated
            // additions look like part of it.
            _isInCommand = false;
        }


        /// <summary>
        /// Once the command execution is finished check if the new object added is a task and set the default values of the new task.
        /// </summary>
        private void OnCommandExecuted(object sender, CommandExecutedEventArgs e)
        {
            // While a device update runs, new tasks keep their values as created and no defaults
            // are applied.
            if (CoDeSysDeviceHelper.IsUpdateDevice)
            {
                _isInCommand = false;
                return;
            }

            // ExistsObject guards against a recorded task that has since been removed; defaults
            // only apply in projects with a NextoPlc device and to tasks that are not system
            // tasks.
            if (_isInCommand && AP.ObjectManager.ExistsObject(_projectHandle, _objectGuid))
            {
                if (CoDeSysDeviceHelper.HasNextoPlcDevice(_projectHandle))
                {
                    var newTaskObject = AP.ObjectManager.GetMetaObjectStub(_projectHandle, _objectGuid);
                    if (typeof(ITaskObject).IsAssignableFrom(newTaskObject.ObjectType) && !BehavioralHooks.IsSystemTask(newTaskObject.Name))
                    {
                        var newTask = newTaskObject.ToObject<ITaskObject>(true);
                        var modified = BehavioralHooks.SetDefaultValuesInTask(newTask);
                        // Writing the task back through SetObject is what stores the defaults in
                        // the project.
                        AP.ObjectManager.SetObject(newTask.MetaObject, modified, null);
                    }
                }
            }

            // Cleared on every finished command, including the early return case above, so state
            // never carries over.
            _isInCommand = false;
        }

        #endregion

    }
}
