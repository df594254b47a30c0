/*
 * Once the platform raises SystemInstanceCreated, this class hooks events on the object manager
 * and the command manager. While the original add-object-list command runs, it records the most
 * recently added task object. When any command finishes, it applies BehavioralHooks default values
 * to that task, unless a device update is running or the task name counts as a system task. It
 * also cancels removal of a task whose guid matches the EtherCAT connector's bus cycle task,
 * except during a project update. The fields are shared state: OnCommandExecuting sets the flag,
 * OnObjectAdded fills handle and guid, and OnCommandExecuted or OnCommandRaisedException clears
 * the flag.
 */
using System;
using System.Globalization;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Resources;
using Evsatro.Utilities;
using SystemInstances = _3S.ElreVia.Core.SystemInstances;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Customized not allow user remove the task used as EtherCAT bus cycle task.
    /// Customized to set the default value in new userTasks.
    /// </summary>
    [TypeGuid("{61a2e2f0-ad3c-4c5a-93a4-dc0bad5210d3}")]
    [SystemInterface("BehavioralNewTask")]
    public class NewUserTasksSettings
    {
        private static readonly Guid originalAddObjectListCommandGuid = CodesysGuids.OriginalAddObjectListCommandGuid;
        private bool _isInCommand;
        private int _projectHandle;
        private Guid _objectGuid;

        public NewUserTasksSettings()
        {
            // Handlers are attached each time the event is raised, not in the constructor.
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated += (s, e) => AttachEvents();
        }

        private void AttachEvents()
        {
            AttachToObjectManager();
            AttachToCommandManager();
        }

        private void AttachToObjectManager()
        {
            SystemInstances.ObjectMgr.ObjectAdded += OnObjectAdded;
            SystemInstances.ObjectMgr.ObjectRemoving += ObjectMgr_ObjectRemoving;
        }

        private void AttachToCommandManager()
        {
            // The explicit cast throws InvalidCastException if the command manager does not
            // implement ICommandManager7.
            var commandManager = (ICommandManager7)SystemInstances.Engine.CommandManager;
            commandManager.CommandExecuted += OnCommandExecuted;
            commandManager.CommandExecuting += OnCommandExecuting;
            commandManager.CommandRaisedException += OnCommandRaisedException;
        }

        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            if (_isInCommand)
            {
                // Only the metadata stub's type is checked, without loading the object; if a
                // command adds several tasks, the last one recorded wins.
                if (typeof(ITaskObject).IsAssignableFrom(SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid).ObjectType))
                {
                    _projectHandle = e.ProjectHandle;
                    _objectGuid = e.ObjectGuid;
                }
            }
        }

        private void OnCommandExecuting(object sender, CommandExecutingEventArgs e)
        {
            // No other command sets the flag.
            if (e.CommandGuid == originalAddObjectListCommandGuid)
            {
                _isInCommand = true;
            }
        }

        private void ObjectMgr_ObjectRemoving(object sender, ObjectCancelEventArgs e)
        {
            // Removals during a project update are not checked.
            if (ProjectUpdate.IsUpdating)
            {
                return;
            }

            var obj = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
            if (obj.Object != null && obj.Object is ITaskObject)
            {
                var connector = EthercatHelper.GetConnecotrEtherCAT(e.ProjectHandle);
                if (connector == null)
                {
                    return;
                }

                // The EtherCAT master's device object and its connector are resolved, and
                // UpdateBusCycleTaskInformation runs on it before DriverInfo is read.
                var ethercatConnector = ParameterHelper.GetConnector(EthercatHelper.GetEthercatMO(connector).Object as IDeviceObject, 64) as IConnector2;
                
                EthercatHelper.UpdateBusCycleTaskInformation(ethercatConnector);
                var driverInfo5 = ethercatConnector.DriverInfo as IDriverInfo5;
                // An empty bus cycle task guid means no task is bound, so the removal goes ahead.
                if (driverInfo5.BusCycleTaskGuid == Guid.Empty)
                {
                    return;
                }

                var objGuid = e.ObjectGuid;
                if (objGuid.Equals(driverInfo5.BusCycleTaskGuid))
                {
                    // Cancelling with an exception whose message names the task stops the removal.
                    e.Cancel(new Exception(string.Format(CultureInfo.InvariantCulture, Strings.NewUserTasksSettings_TaskInUse, obj.Name)));
                }
            }
        }

        private void OnCommandRaisedException(object sender, CommandExceptionEventArgs e)
        {
            // Clearing the flag on failure means a task recorded during a failed command is not
            // handled later.
            _isInCommand = false;
        }

        private void OnCommandExecuted(object sender, CommandExecutedEventArgs e)
        {
            if (!CoDeSysDeviceHelper.IsUpdateDevice)
            {
                // ExistsObject is checked in case the recorded task no longer exists by the time
                // the command finishes.
                if (_isInCommand && SystemInstances.ObjectMgr.ExistsObject(_projectHandle, _objectGuid))
                {
                    var obj = (ITaskObject)SystemInstances.ObjectMgr.GetObjectToModify(_projectHandle, _objectGuid).Object;
                    if (obj != null)
                    {
                        var isChanged = false;
                        // For a task whose name IsSymtemTask accepts, nothing is changed and
                        // isChanged stays false.
                        if (!BehavioralHooks.IsSymtemTask(obj.Name))
                        {
                            isChanged = BehavioralHooks.SetDefaultValuesInTask(obj);
                        }

                        // The object taken with GetObjectToModify is always handed back, even when
                        // nothing changed, with isChanged telling the object manager whether it
                        // was modified.
                        SystemInstances.ObjectMgr.SetObject(obj.MetaObject, isChanged, null);
                    }
                }
            }

            // Cleared after every finished command, a device update's too, so a task recorded
            // earlier is not handled after the next command.
            _isInCommand = false;
        }
    }
}
