/*
 * Gives plugin code access to the active online application of the editor's project: it looks that
 * application up lazily, forwards its state changes, logs in and out, lists variable names under a
 * namespace and wraps watched variables in OnlineVariable objects. Reading an OnlineVariable's
 * Value returns null until its watch is valid, and setting it writes back through the manager.
 * TaskHelper separately creates, finds and retimes task objects in the project, names them from
 * their interval and formats intervals as time literals of the form T#<n>ms.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Sm;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using CodeBase;
using CodeBase.Guids;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Logging;
using _3S.ElreVia.Utilities;
using _3S.Coremgd.Core;

namespace Veltebex.PIDControl.Plugin
{

    public class OnlineVariablesManager
    {
        IEditor _editor;
        IOnlineApplication13 _onlineApplication;
        /// <summary>
        /// Set after the first lookup whether or not it found an application, so the lookup below
        /// runs at most once per manager and a null result is kept.
        /// </summary>
        bool _triedInstance = false;

        public OnlineVariablesManager(IEditor editor)
        {
            _editor = editor;
        }

        /// <summary>
        /// The handler that feeds this event is attached inside the OnlineApplication getter, so
        /// subscribers get nothing until some member has read that property at least once.
        /// </summary>
        public event ApplicationStateChangedEventHandler ApplicationStatusChanged;

        public bool IsLoggedIn
        {
            get
            {
                return OnlineApplication != null && OnlineApplication.IsLoggedIn;
            }
        }

        public bool IsRun
        {
            get
            {
                // Goes through IsLoggedIn first, so it is false whenever there is no application
                // or no login, whatever the application state.
                return IsLoggedIn && OnlineApplication.ApplicationState == ApplicationState.run;
            }
        }

        IOnlineApplication13 OnlineApplication
        {
            get
            {
                // Lookup path: editor project handle, then project, then its active application,
                // then the online manager; an application that is not IOnlineApplication13 leaves
                // the field null.
                if (_onlineApplication == null && !_triedInstance)
                {
                    var project = SystemInstances.Engine.Projects.GetProjectByHandle(_editor.ProjectHandle);

                    _onlineApplication = SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication) as IOnlineApplication13;

                    // Subscribed once only, because this branch runs on the first successful
                    // lookup alone.
                    if (_onlineApplication != null)
                        _onlineApplication.ApplicationStateChanged += OnApplicationStateChanged;
                }

                _triedInstance = true;

                return _onlineApplication;
            }


        }

        private void OnApplicationStateChanged(object sender, OnlineEventArgs e)
        {
            if (ApplicationStatusChanged != null)
                ApplicationStatusChanged(sender, e);
        }
        public bool Login()
        {
            if (OnlineApplication != null)
            {
                try
                {
                    // An existing login returns true without logging in again;
                    // InvalidOnlineConfigException becomes false, while any other exception
                    // reaches the caller.
                    return OnlineApplication.IsLoggedIn
                               ? true
                               : OnlineApplication.Login(false);
                }
                catch (InvalidOnlineConfigException)
                {
                    return false;
                }
            }
            else
                return false;
        }

        public bool Logout()
        {
            // Returns false without calling Logout when there is no application or no login.
            if (IsLoggedIn)
            {
                OnlineApplication.Logout();
                return true;
            }

            return false;
        }

        public string[] GetVariableNames(string nameSpace)
        {           
            // Example: an instance path of "Device.App" and nameSpace "PLC_PRG" give
            // "Device.App.PLC_PRG"; with no online application the instance path is empty and the
            // path becomes ".PLC_PRG".
            var path = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", GetApplicationInstancePath(),nameSpace);
            var resultVarReferences = SystemInstances.LanguageModelMgr.GetAllVarReferences(path, null);
            var resultsAux = new List<string>();
            if (resultVarReferences != null)
            {                
                foreach (var item in resultVarReferences)
                {
                    //Diminuição + 1 no nome do programa para pega somente o nome da variavel
                    string varName = item.WatchExpression.ToString().Substring((nameSpace.Length) + 1);
                    // Removes duplicates and keeps the order of first appearance.
                    if (!resultsAux.Contains(varName))
                        resultsAux.Add(varName);
                }
            }
            
            return resultsAux.ToArray();
        }
        public IOnlineVariable GetVariable(string nameSpace, string varName)
        {
            // Builds "ns.var", or the bare variable name when nameSpace is null or empty.
            var exp = !String.IsNullOrEmpty(nameSpace) ? String.Format(CultureInfo.InvariantCulture, "{0}.{1}", nameSpace, varName) : varName;
            try
            {
                // Any failure here, including a missing online application or a watch that is not
                // IOnlineVarRef6 (its null then fails in the constructor's subscription), returns
                // null instead of throwing.
                var varRef = SystemInstances.LanguageModelMgr.GetVarReference(OnlineApplication.ApplicationGuid, exp);
                var onlineVarRef = SystemInstances.OnlineMgr.CreateWatch(varRef) as IOnlineVarRef6;
                return new OnlineVariable(this, onlineVarRef);
            }
            catch
            {
                return null;
            }

        }

        public IOnlineVariable GetRetainVariable(string nameSpace, string varName, int pidIndex)
        {
            // Adds the PID index as an array subscript, e.g. nameSpace "GVL", varName "aKp" and
            // index 3 give "GVL.aKp[3]".
            var exp = !String.IsNullOrEmpty(nameSpace) ? String.Format(CultureInfo.InvariantCulture, "{0}.{1}[{2}]", nameSpace, varName, pidIndex) : String.Format(CultureInfo.InvariantCulture, "{0}[{1}]", varName, pidIndex);
            try
            {
                var varRef = SystemInstances.LanguageModelMgr.GetVarReference(OnlineApplication.ApplicationGuid, exp);
                var onlineVarRef = SystemInstances.OnlineMgr.CreateWatch(varRef) as IOnlineVarRef2;
                return new OnlineVariable(this, onlineVarRef);
            }
            catch
            {
                return null;
            }

        }

        void WriteVariable(OnlineVariable var)
        {
            // Sends the wrapper's prepared value, then pumps the Windows Forms message loop ten
            // times with 20 ms sleeps, blocking the caller for about 200 ms.
            OnlineApplication.WriteVariables(new IOnlineVarRef[] { var.OnlineVarRef });
            for (int i = 0; i < 10; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        string GetApplicationInstancePath()
        {
            if (this.OnlineApplication != null)
            {
                // Starts with ".AppName", walks parent objects until it reaches a device object
                // and puts the device name in front, e.g. "Device.App". Stubs are read from the
                // primary project, not from the editor's project.
                var sb = new System.Text.StringBuilder();
                var mos = SystemInstances.ObjectMgr.GetMetaObjectStub(SystemInstances.Engine.Projects.PrimaryProject.Handle, this.OnlineApplication.ApplicationGuid);
                sb.AppendFormat(CultureInfo.InvariantCulture, ".{0}", mos.Name);
                do
                {
                    mos = SystemInstances.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, mos.ParentObjectGuid);
                }
                while (!typeof(IDeviceObject).IsAssignableFrom(mos.ObjectType));
                sb.Insert(0, mos.Name);
                return sb.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Variable interface of this implementation
        /// </summary>
        public class OnlineVariable : IOnlineVariable
        {

            /// <summary>
            /// The watch reference being wrapped; all reads and writes of Value go through it.
            /// </summary>
            IOnlineVarRef2 _varRef;
            OnlineVariablesManager _onlineVariableMgr;

            public OnlineVariable(OnlineVariablesManager onlineVariableMgr, IOnlineVarRef2 onlineVarRef)
            {
                _onlineVariableMgr = onlineVariableMgr;
                _varRef = onlineVarRef;
                // The handler stays attached for the lifetime of the watch, so Changed relays
                // every update the watch reports.
                onlineVarRef.Changed += onlineVarRef_Changed;
            }



            public event EventHandler Changed;

            public object Value
            {
                get
                {
                    // Returns null whenever the watch is not valid, so callers cannot tell an
                    // unavailable value from a null one.
                    if (_varRef == null || _varRef.State != VarRefState.valid)
                        return null;
                    else
                    {
                        return _varRef.Value;
                    }
                }
                set
                {
                    if (_varRef != null)
                    {
                        // The new value is staged as PreparedValue and written at once by the
                        // manager; with no watch reference the assignment is ignored.
                        _varRef.PreparedValue = value;
                        _onlineVariableMgr.WriteVariable(this);
                    }
                }
            }

            public IOnlineVarRef2 OnlineVarRef
            {
                get
                {
                    return _varRef;
                }
            }

            private void onlineVarRef_Changed(IOnlineVarRef varRef)
            {

                if (this.Changed != null)
                    this.Changed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Helpers to manipulate tasks in the project
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// Create and insert a task in the project
        /// </summary>
        public static ITaskObject CreateAndInsertTask(int projectHandle, string taskName, KindOfTask kindOfTask, int intervalInMilliseconds)
        {

            // Returns null when the project has no task configuration object to hold the new task.
            var mosTaskConfig = ObjectMgrHelper.GetSingleObject<ITaskConfigObject>(projectHandle);

            if (mosTaskConfig == null)
                return null;

            // The factory instance is used only to check that the task factory exists; the task
            // itself is created through ObjectMgrHelper with the same factory GUID.
            var taskObjectFactory = ComponentManager.Singleton.CreateInstance<IObjectFactory>(ObjectGuids.TaskObjectFactoryGuid);

            if (taskObjectFactory != null)
            {

                try
                {
                    // The new task is added under the task configuration object with taskName as
                    // its name.
                    var objTask = ObjectMgrHelper.CreateAndAddObjectToProject(ObjectGuids.TaskObjectFactoryGuid, new string[] { }, mosTaskConfig.ProjectHandle, mosTaskConfig.ObjectGuid, taskName) as ITaskObject;

                    // Settings must be applied to a copy fetched for modification and then
                    // committed with SetObject; the object returned at creation is not edited
                    // directly.
                    var metaObj = SystemInstances.ObjectMgr.GetObjectToModify(objTask.MetaObject.ProjectHandle, objTask.MetaObject.ObjectGuid);

                    objTask = metaObj.Object as ITaskObject;

                    objTask.KindOf = kindOfTask;
                    objTask.Priority = "13";
                    objTask.Interval = GetIntervalFormated(intervalInMilliseconds);
                    // The watchdog time is half the interval, using integer division: 15 ms gives
                    // T#7ms.
                    objTask.Watchdog.Time = GetIntervalFormated(intervalInMilliseconds / 2);
                    objTask.Watchdog.Enabled = true;

                    SystemInstances.ObjectMgr.SetObject(metaObj, true, null);

                    // Returns a fresh read copy after the commit; any exception in this block
                    // returns null instead.
                    objTask = SystemInstances.ObjectMgr.GetObjectToRead(objTask.MetaObject.ProjectHandle, objTask.MetaObject.ObjectGuid).Object as ITaskObject;

                    return objTask;
                }
                catch
                {
                return null;
                }
            }


            return null;



        }


        /// <summary>
        /// Create a task
        /// </summary>
        public static ITaskObject CreateTask(IMetaObjectStub taskConfigMos, string taskName)
        {
            // Unlike CreateAndInsertTask, leaves kind, priority, interval and watchdog unset and
            // does not catch exceptions.
            return ObjectMgrHelper.CreateAndAddObjectToProject(ObjectGuids.TaskObjectFactoryGuid, new string[] { }, taskConfigMos.ProjectHandle, taskConfigMos.ObjectGuid, taskName) as ITaskObject;
        }

        /// <summary>
        /// Find a task in the project by name
        /// </summary>
        public static ITaskObject FindTaskByName(int projectHandle, string taskName)
        {

            // Linear scan over every object in the project; returns the first task whose name
            // matches exactly and case-sensitively, or null if none does.
            var allObjectGuids = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);

            foreach (var objGuid in allObjectGuids)
            {
                var mosTemp = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objGuid);
                if (typeof(ITaskObject).IsAssignableFrom(mosTemp.ObjectType) && mosTemp.Name == taskName)
                    return SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objGuid).Object as ITaskObject;
            }

            return null;
        }

        /// <summary>
        /// Set the task interval
        /// </summary>
        public static ITaskObject SetTaskInterval(int projectHandle, Guid taskGuid, int newInterval)
        {

            // The task is renamed first so its name matches the new interval, e.g. 50 gives a name
            // ending in "PID50ms", an interval of T#50ms and a watchdog time of T#25ms.
            SystemInstances.ObjectMgr.RenameObject(projectHandle, taskGuid, GetTaskName(newInterval));

            var taskObj = (ITaskObject)SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, taskGuid).Object;

            taskObj.Interval = GetIntervalFormated(newInterval);

            taskObj.Watchdog.Time = GetIntervalFormated(newInterval / 2);

            // Commits the modified task; the read copy returned afterwards shows the saved
            // settings.
            SystemInstances.ObjectMgr.SetObject(taskObj.MetaObject, true, null);

            return (ITaskObject)SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, taskGuid).Object;
        }

        /// <summary>
        /// Returns the task name
        /// In order to maintain the communication side compatibility, the interval should be included in the task.
        /// </summary>
        public static string GetTaskName(int interval)
        {
            // The fixed prefix is followed by "PID", the interval and "ms", e.g. an interval of 10
            // gives the prefix followed by "PID10ms".
            return String.Format("{0}PID{1}ms", "ATPid11efa6fa_", interval);
        }

        public static string GetIntervalFormated(int interval)
        {
            // Uses the invariant culture so the number never picks up local formatting, e.g. 100
            // gives "T#100ms".
            return String.Format(CultureInfo.InvariantCulture, "T#{0}ms", interval);
        }
    }
}
