/*
 * Checks PID control objects against the project's task configuration whenever the project is
 * compiled or an application logs in, and reports problems as compile messages. The constructor
 * waits until all system instances exist, then hooks the compile and login events to
 * VerifyAllPidTasks. That method first strips PID tasks of POUs that no longer match a PID or its
 * sample-time task. It then gives each automatic PID a cyclic task named from its sample time,
 * reusing an empty PID task or creating one, and takes non-automatic PIDs out of such tasks.
 * Finally it deletes PID tasks left empty, while static helpers keep user tasks in step when a PID
 * is removed or renamed.
 */
#region using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using _3S.ElreVia;
using _3S.ElreVia.Core;
using static _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;

using _3S.ElreVia.TaskConfig;
using TaskConfig = _3S.ElreVia.TaskConfig;
#endregion

namespace Veltebex.PIDControl.Plugin
{
    [TypeGuid("2ce4b001-0ee1-4a2e-aa1b-d665d556ca1f")]
    [SystemInterface("PIDConstraintsVerifier")]
    public class PIDConstraintsVerifier
    {
        /// <summary>
        /// Base class to PID messages.
        /// </summary>
        abstract class ConstraintMessageBase : IMessage
        {
            /// <summary>
            /// Position starts at -1 and Length at 0 from the constructor and field defaults; both
            /// can be set later through the virtual properties, while PositionOffset is always 0.
            /// </summary>
            private long _position;
            private short _length;
            private int _projectHandle;
            private Guid _objectId;
            private string _message;

            /// <summary>
            /// A message is bound to one object in one project; Severity is left to the subclass,
            /// so ConstraintErrorMessage and ConstraintWarningMessage differ only in that value.
            /// </summary>
            public ConstraintMessageBase(int projectHandle, Guid objectId, string message)
            {
                _projectHandle = projectHandle;
                _objectId = objectId;
                _message = message;
                _position = -1;
            }

            public int ProjectHandle
            {
                get { return _projectHandle; }
            }

            public Guid ObjectGuid
            {
                get { return _objectId; }
            }

            public string Text
            {
                get { return _message; }
            }

            public virtual short Length
            {
                get { return _length; }
                set { _length = value; }
            }

            public virtual long Position
            {
                get { return _position; }
                set { _position = value; }
            }

            public virtual short PositionOffset
            {
                get { return 0; }
            }

            /// <summary>
            /// To be implemented by derived classes.
            /// </summary>
            public abstract Severity Severity
            {
                get;
            }
        }

        /// <summary>
        /// PID error.
        /// </summary>
        class ConstraintErrorMessage : ConstraintMessageBase
        {

            public ConstraintErrorMessage(int projectHandle, Guid objectId, string message)
                : base(projectHandle, objectId, message)
            {

            }

            /// <summary>
            /// Message severity.
            /// </summary>
            public override Severity Severity
            {
                get { return Severity.Error; }
            }
        }

        /// <summary>
        /// PID warning.
        /// </summary>
        class ConstraintWarningMessage : ConstraintMessageBase
        {
            public ConstraintWarningMessage(int projectHandle, Guid objectId, string message)
                : base(projectHandle, objectId, message)
            {

            }

            /// <summary>
            /// Message severity.
            /// </summary>
            public override Severity Severity
            {
                get { return Severity.Warning; }
            }
        }

        /// <summary>
        /// Kept in a static field so every verifier instance writes into the same compile message
        /// category; CompilationMessages creates it on first use.
        /// </summary>
        private static IMessageCategory _compilationMessages;

        /// <summary>
        /// Subscribing here, rather than calling AttachToLanguageModelMgr directly, delays access
        /// to LanguageModelMgr and OnlineMgr until the component manager reports that all system
        /// instances are created.
        /// </summary>
        public PIDConstraintsVerifier()
        {
            ComponentManager.Singleton.AllSystemInstancesCreated += (sender, e) => { AttachToLanguageModelMgr(); };
        }

        /// <summary>
        /// Created once through the component manager and then reused; because the null check runs
        /// on every read, a null result from CreateInstance is retried on the next access.
        /// </summary>
        internal static IMessageCategory CompilationMessages
        {
            get
            {
                if (_compilationMessages == null)
                {
                    _compilationMessages = ComponentManager.Singleton.CreateInstance<IMessageCategory>(CodeBase.Guids.ComponentGuids.CompileMessageCategoryGuid);
                }
                return _compilationMessages;
            }
        }

        /// <summary>
        /// The message is attached to the primary project's handle, whatever project the object
        /// came from. It is stored in the compile message category and returned so the caller can
        /// keep a reference; NotifyWarning works the same way.
        /// </summary>
        public IMessage NotifyError(Guid objectId, string message)
        {
            var errorMessage = new ConstraintErrorMessage(Engine.Projects.PrimaryProject.Handle, objectId, message);
            InsertMessage(errorMessage);
            return errorMessage;

        }

        public IMessage NotifyWarning(Guid objectId, string message)
        {
            var warningMessage = new ConstraintWarningMessage(Engine.Projects.PrimaryProject.Handle, objectId, message);
            InsertMessage(warningMessage);
            return warningMessage;
        }

        private static void InsertMessage(IMessage message)
        {
            SystemInstances.MessageStorage.AddMessage(CompilationMessages, message);

        }

        /// <summary>
        /// Lazy: each enumeration walks all object GUIDs again and loads each PID for reading,
        /// skipping GUIDs for which ExistsObject is false. VerifyAllPidTasks enumerates the result
        /// repeatedly, once per POU through FindPidControl and once in its own loop, so each pass
        /// reads the project as it is at that moment.
        /// </summary>
        public static IEnumerable<PIDControlObject> FindAllPidObjects(int projectHandle)
        {
            foreach (var objGuid in ObjectMgr.GetAllObjects(projectHandle))
            {
                if (ObjectMgr.ExistsObject(projectHandle, objGuid))
                {
                    var metaInfo = ObjectMgr.GetMetaObjectStub(projectHandle, objGuid);
                    if (typeof(PIDControlObject).IsAssignableFrom(metaInfo.ObjectType))
                        yield return ObjectMgr.GetObjectToRead(projectHandle, objGuid).Object as PIDControlObject;

                }
            }
        }

        /// <summary>
        /// Same filter as FindAllPidObjects, but the result is built immediately into a list, so
        /// later changes to the project do not alter it.
        /// </summary>
        public static List<PIDControlObject> FindPidObjects(int projectHandle)
        {
            var result = new List<PIDControlObject>();
            foreach (var objGuid in ObjectMgr.GetAllObjects(projectHandle))
            {
                if (ObjectMgr.ExistsObject(projectHandle, objGuid))
                {
                    var metaInfo = ObjectMgr.GetMetaObjectStub(projectHandle, objGuid);
                    if (typeof(PIDControlObject).IsAssignableFrom(metaInfo.ObjectType))
                        result.Add(ObjectMgr.GetObjectToRead(projectHandle, objGuid).Object as PIDControlObject);

                }
            }
            return result;
        }

        /// <summary>
        /// Filters on the AutomaticTask flag; the filter is lazy, so the flag is read only when the
        /// caller iterates.
        /// </summary>
        private static IEnumerable<PIDControlObject> FindAutomaticPidObjects(IEnumerable<PIDControlObject> pidControls)
        {
            foreach (var pid in pidControls)
            {
                if (pid.AutomaticTask)
                    yield return pid;
            }
        }

        private static IEnumerable<PIDControlObject> FindNotAutomaticPidObjects(IEnumerable<PIDControlObject> pidControls)
        {
            foreach (var pid in pidControls)
            {
                if (!pid.AutomaticTask)
                    yield return pid;
            }
        }

        /// <summary>
        /// Returns true as soon as any task outside the PID tasks holds a POU whose name equals
        /// pouName exactly, using case-sensitive string equality. Returns false without searching
        /// when there is no primary project or no active application.
        /// </summary>
        public static bool AnyAssociatedUserTask(string pouName)
        {
            var nProject = Engine.Projects.PrimaryProject;

            // Is active application set?
            if (nProject != null && nProject.ActiveApplication != Guid.Empty)
            {

                foreach (var task in PIDControlTaskMgr.FindAllNotPidTasks(nProject.Handle))
                    foreach (TaskConfig.IPouObject pou in task.POUs)
                        if (pou.Name == pouName)
                            return true;
            }
            return false;

        }
        /// <summary>
        /// Linear search by the PID's object name; the first match wins. Null means no PID has that
        /// name, which callers treat as a POU that belongs to no PID, or as nothing to do.
        /// </summary>
        private static PIDControlObject FindPidControl(IEnumerable<PIDControlObject> pidControls, string pidName)
        {
            foreach (var pid in pidControls)
            {
                if (pid.MetaObject.Name == pidName)
                    return pid;
            }
            return null;
        }

        /// <summary>
        /// Both handlers run the same verification, so tasks are corrected before compiling and
        /// again before logging in.
        /// </summary>
        private void AttachToLanguageModelMgr()
        {
            SystemInstances.LanguageModelMgr.BeforeCompile += OnBeforeCompile;

            SystemInstances.OnlineMgr.BeforeApplicationLogin += OnBeforeApplicationLogin;
        }

        private void OnBeforeApplicationLogin(object sender, OnlineCancelEventArgs e)
        {
            VerifyAllPidTasks();
        }

        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            VerifyAllPidTasks();
        }

        /// <summary>
        /// Only POUs named after an existing PID are removed. If no PID object with this name is
        /// present in the project, the lookup returns null and the user tasks stay as they are.
        /// </summary>
        public static void RemovePidControlFromUserTasks(string pidName)
        {
            var nProject = Engine.Projects.PrimaryProject;

            // Is active application set?
            if (nProject == null || nProject.ActiveApplication == Guid.Empty)
                return;

            int projectHandle = nProject.Handle;
            // If no PID has this name, there is nothing to remove from the user tasks.
            PIDControlObject automaticPidControl = FindPidControl(FindAllPidObjects(projectHandle), pidName);
            if (automaticPidControl == null)
                return;
            RemoveAutoPidsFromUserTasks(projectHandle, automaticPidControl);
        }

        /// <summary>
        /// Only the first user task that contains a POU called oldName is changed. Within that task
        /// every POU with that name is renamed, and the method returns after committing, so other
        /// tasks keep the old name.
        /// </summary>
        public static void RenamePidControlFromUserTasks(string oldName, string newName)
        {
            var nProject = Engine.Projects.PrimaryProject;

            // Is active application set?
            if (nProject == null || nProject.ActiveApplication == Guid.Empty)
                return;
            int projectHandle = nProject.Handle;
            foreach (var task in PIDControlTaskMgr.FindAllNotPidTasks(projectHandle))
            {
                foreach (IPouObject pou in task.POUs)
                    if (pou.Name == oldName)
                    {
                        // The POU is renamed in the modifiable copy of the task, which SetObject
                        // commits.
                        var mo = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, task.MetaObject.ObjectGuid);

                        var tasks = mo.Object as TaskConfig.ITaskObject;
                        foreach (IPouObject modPou in tasks.POUs)
                            if (modPou.Name == oldName)
                                modPou.Name = newName;
                        SystemInstances.ObjectMgr.SetObject(mo, true, null);
                        return;
                    }
            }

        }

        /// <summary>
        /// Matching POUs are gathered from the read view first, so a task is opened for
        /// modification and committed only when it actually holds a POU with the PID's name. The
        /// removal then passes those read-view POU objects to Remove on the modifiable list.
        /// </summary>
        private static void RemoveAutoPidsFromUserTasks(int projectHandle, PIDControlObject automaticPidControl)
        {

            foreach (var task in PIDControlTaskMgr.FindAllNotPidTasks(projectHandle))
            {
                List<TaskConfig.IPouObject> pousToRemove = new List<TaskConfig.IPouObject>();
                foreach (TaskConfig.IPouObject pou in task.POUs)
                    if (pou.Name == automaticPidControl.MetaObject.Name)
                    {
                        pousToRemove.Add(pou);
                    }
                if (pousToRemove.Count > 0)
                {
                    var mo = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, task.MetaObject.ObjectGuid);
                    var taskForModify = mo.Object as TaskConfig.ITaskObject;
                    foreach (TaskConfig.IPouObject pou in pousToRemove)
                        taskForModify.POUs.Remove(pou);
                    SystemInstances.ObjectMgr.SetObject(mo, true, null);
                }
            }

        }

        /// <summary>
        /// Same as the single-PID overload, except that a POU is removed when its name matches any
        /// PID in AutomaticPidControls; that sequence is searched once per POU.
        /// </summary>
        private static void RemoveAutoPidsFromUserTasks(int projectHandle, IEnumerable<PIDControlObject> AutomaticPidControls)
        {

            foreach (var task in PIDControlTaskMgr.FindAllNotPidTasks(projectHandle))
            {
                List<TaskConfig.IPouObject> pousToRemove = new List<TaskConfig.IPouObject>();
                foreach (TaskConfig.IPouObject pou in task.POUs)
                    if (FindPidControl(AutomaticPidControls, pou.Name) != null)
                    {
                        pousToRemove.Add(pou);
                    }
                if (pousToRemove.Count > 0)
                {
                    var mo = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, task.MetaObject.ObjectGuid);
                    var taskForModify = mo.Object as TaskConfig.ITaskObject;
                    foreach (TaskConfig.IPouObject pou in pousToRemove)
                        taskForModify.POUs.Remove(pou);
                    SystemInstances.ObjectMgr.SetObject(mo, true, null);
                }
            }

        }

        /// <summary>
        /// A POU in a PID task survives only if a PID with the same name exists and the task name
        /// derived from that PID's sample time equals this task's name. Example: a PID whose sample
        /// time maps to task name A, found in PID task B, is removed from B; if it is automatic,
        /// VerifyAllPidTasks later adds it to A.
        /// </summary>
        private void RemoveInvalidPous(int projectHandle, IEnumerable<PIDControlObject> pidControls)
        {
            foreach (var pidTask in PIDControlTaskMgr.FindAllPidTasks(projectHandle))
            {
                List<TaskConfig.IPouObject> pousToRemove = new List<TaskConfig.IPouObject>();

                foreach (TaskConfig.IPouObject pou in pidTask.POUs)
                {
                    PIDControlObject associatedObject = FindPidControl(pidControls, pou.Name);

                    if (associatedObject == null ||
                        (associatedObject != null && TaskHelper.GetTaskName(associatedObject.SampleTime) != pidTask.Name)
                        )
                        pousToRemove.Add(pou);
                }
                if (pousToRemove.Count > 0)
                {
                    var metaInfo = pidTask.MetaObject;
                    var nProject = SystemInstances.ObjectMgr.GetObjectToModify(metaInfo);

                    var nTask = nProject.Object as TaskConfig.ITaskObject;
                    foreach (TaskConfig.IPouObject pou in pousToRemove)
                    {
                        // The POU is located in the modifiable copy by name, and the last POU with
                        // that name wins; if none matches by name, Remove is tried with the
                        // read-view object instead. Example: modifiable POUs [X, Y, X] and a
                        // collected POU named X give index 2, so the second X goes first and the
                        // next collected X removes the remaining one.
                        int indexOf = -1;
                        foreach (TaskConfig.IPouObject pouFound in nTask.POUs)
                        {
                            if (pou.Name.Equals(pouFound.Name))
                                indexOf = (nTask.POUs as IList).IndexOf(pouFound);
                        }
                        if (indexOf.Equals(-1))
                            nTask.POUs.Remove(pou);
                        else
                            (nTask.POUs as IList).RemoveAt(indexOf);
                    }
                    SystemInstances.ObjectMgr.SetObject(nProject, true, null);
                }
            }
        }

        /// <summary>
        /// Removal stops as soon as the active application is found logged in: one error is
        /// reported against the application GUID and the method returns, leaving all remaining
        /// empty tasks in place. The login check only runs when at least one empty PID task exists.
        /// </summary>
        private void RemoveEmptyTasks(int projectHandle)
        {
            var allEmptyPidTasks = PIDControlTaskMgr.FindAllEmptyPidTasks(projectHandle);
            foreach (var nTask in allEmptyPidTasks)
            {
                Guid applicationGuid = Engine.Projects.GetProjectByHandle(projectHandle).ActiveApplication;

                if (SystemInstances.OnlineMgr.GetApplication(applicationGuid) is IOnlineApplication11 application && application.IsLoggedIn)
                {
                    NotifyError(applicationGuid, Properties.Resources.BuildingError_Notification);
                    return;
                }
                else
                {
                    SystemInstances.ObjectMgr.RemoveObject(nTask.MetaObject.ProjectHandle, nTask.MetaObject.ObjectGuid);
                }

            }
        }

        /// <summary>
        /// Steps run in a fixed order. Invalid POUs are removed first, so tasks emptied by that
        /// step are visible to the search for empty PID tasks that can be reused. Empty tasks are
        /// deleted only after every PID has been placed.
        /// </summary>
        private void VerifyAllPidTasks()
        {
            var nEngine = Engine as IEngine3;
            var applicationCust = nEngine != null ? nEngine.OEMCustomization : null;

            // Get active project
            var nProject = nEngine.Projects.PrimaryProject;

            // Is active application set?
            if (nProject == null || nProject.ActiveApplication == Guid.Empty)
                return;

            int projectHandle = nProject.Handle;

            var allPidControls = FindAllPidObjects(projectHandle);

            RemoveInvalidPous(projectHandle, allPidControls);
            // One enumerator is shared across the loop, so each empty PID task is handed out at
            // most once. Every automatic PID without a task of its name consumes the next one, and
            // once they run out, new tasks are created.
            IEnumerator<ITaskObject> allEmptyPidTasksAvailable = PIDControlTaskMgr.FindAllEmptyPidTasks(projectHandle).GetEnumerator();
            foreach (var pidControl in allPidControls)
            {
                var taskName = TaskHelper.GetTaskName(pidControl.SampleTime);
                var pidControlTask = TaskHelper.FindTaskByName(projectHandle, taskName);

                // This check applies only when the customization defines the
                // PIDControl/EnableAutomaticTaskAssociation key and sets it to false. In that case
                // an automatic PID is reported as an error and is neither added to nor removed
                // from any task. When the key is absent, automatic association goes ahead.
                if (applicationCust.HasValue("PIDControl", "EnableAutomaticTaskAssociation") && !applicationCust.GetBoolValue("PIDControl", "EnableAutomaticTaskAssociation") && pidControl.AutomaticTask)
                {
                    NotifyError(pidControl.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Resources.Strings.PIDConstraintsVerifier_RedundantProjectAutomaticTaskAssociation, pidControl.MetaObject.Name));
                }
                else if (pidControl.AutomaticTask || pidControlTask != null)
                {
                    // A PID without automatic assignment whose task name exists is taken out of
                    // that task; other PIDs sharing it keep the task.
                    if (!pidControl.AutomaticTask && pidControlTask != null)
                    {
                        var mo = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, pidControlTask.MetaObject.ObjectGuid);
                        var tasks = mo.Object as TaskConfig.ITaskObject;
                        int indexOf = -1;
                        foreach (TaskConfig.IPouObject pouFound in tasks.POUs)
                            if (pouFound.Name == pidControl.MetaObject.Name)
                                indexOf = (tasks.POUs as IList).IndexOf(pouFound);
                        if (indexOf != -1)
                            (tasks.POUs as IList).RemoveAt(indexOf);
                        SystemInstances.ObjectMgr.SetObject(mo, true, null);
                    }
                    else
                    {
                        // An automatic PID with no task of its name gets one. An empty PID task is
                        // reused, with SetTaskInterval given the PID's sample time; otherwise a
                        // new cyclic task named from the sample time is created.
                        if (pidControlTask == null)
                        {
                            if (allEmptyPidTasksAvailable.MoveNext())
                            {
                                pidControlTask = TaskHelper.SetTaskInterval(projectHandle, allEmptyPidTasksAvailable.Current.MetaObject.ObjectGuid, pidControl.SampleTime);
                            }
                            else
                            {
                                pidControlTask = TaskHelper.CreateAndInsertTask(projectHandle, taskName, TaskConfig.KindOfTask.Cyclic, pidControl.SampleTime);
                            }
                        }
                        // The POU is added only if it is missing, so repeated verification does
                        // not duplicate entries. A null task from the reuse or create step leaves
                        // the PID unassigned, without a message.
                        if (pidControlTask != null && !PIDControlTaskMgr.ContainsPou(pidControlTask, pidControl.MetaObject.Name))
                        {
                            var mo_ = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, pidControlTask.MetaObject.ObjectGuid);
                            var task = mo_.Object as TaskConfig.ITaskObject;

                            TaskConfig.IPouObject pou = task.CreatePOU(pidControl.MetaObject.Name);
                            task.POUs.Add(pou);
                            SystemInstances.ObjectMgr.SetObject(mo_, true, null);
                        }
                    }
                }
            }

            // Runs last, so tasks emptied by taking non-automatic PIDs out in the loop above are
            // deleted along with those emptied by RemoveInvalidPous.
            RemoveEmptyTasks(projectHandle);

        }
    }
}
