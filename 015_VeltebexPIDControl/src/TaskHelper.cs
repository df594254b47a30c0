/*
 * Static helpers that create, find and reconfigure task objects in a project. Changes follow one
 * pattern: fetch the object for modification, set its properties, commit with SetObject, then
 * fetch it again for reading and return that. Times are given in milliseconds and turned into time
 * literals by GetIntervalFormated. SetTaskInterval also renames the task through GetTaskName so
 * that the name carries the new interval.
 */
using System;
using System.Globalization;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.TaskConfig;
using CodeBase.Guids;

namespace Veltebex.PIDControl
{
    public static class TaskHelper
    {
        /// <summary>
        /// Create task
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="taskName"></param>
        /// <param name="kindOfTask"></param>
        /// <param name="intervalInMilliseconds"></param>
        /// <param name="watchDogTimeInMilliseconds"></param>
        [Obsolete("MULTI-TARGET.")]
        public static ITaskObject CreateAndInsertTask(int projectHandle, string taskName, KindOfTask kindOfTask, int intervalInMilliseconds, int watchDogTimeInMilliseconds)
        {
            // The new task is added under the project's single task configuration object; if there
            // is none, null is returned.
            IMetaObjectStub metaObject = ObjectMgrHelper.GetSingleObject<ITaskConfigObject>(projectHandle);
            if (metaObject == null)
                return null;

            // The factory instance only serves as an availability check, because creation below
            // goes through ObjectMgrHelper using the same factory guid.
            IObjectFactory taskObjectCreator = ComponentManager.Singleton.CreateInstance<IObjectFactory>(ObjectGuids.TaskObjectFactoryGuid);
            if (taskObjectCreator == null)
                return null;
            try
            {
                ITaskObject taskObject = ObjectMgrHelper.CreateAndAddObjectToProject(ObjectGuids.TaskObjectFactoryGuid, new string[0], metaObject.ProjectHandle, metaObject.ObjectGuid, taskName) as ITaskObject;

                // The newly created task is fetched again in modify mode before its properties are
                // set and committed.
                var taskMetaObject = AP.Deps.ObjectMgr.GetObjectToModify(taskObject.MetaObject.ProjectHandle, taskObject.MetaObject.ObjectGuid);
                taskObject = taskMetaObject.Object as ITaskObject;
                taskObject.KindOf = kindOfTask;
                // The priority is a fixed string, and the watchdog is enabled with its own time,
                // separate from the interval.
                taskObject.Priority = "13";
                taskObject.Interval = GetIntervalFormated(intervalInMilliseconds);
                taskObject.Watchdog.Time = GetIntervalFormated(watchDogTimeInMilliseconds);
                taskObject.Watchdog.Enabled = true;
                AP.Deps.ObjectMgr.SetObject(taskMetaObject, true, null);

                // A read view fetched after the commit is returned; any exception inside the try
                // yields null.
                return AP.Deps.ObjectMgr.GetObjectToRead(taskObject.MetaObject.ProjectHandle, taskObject.MetaObject.ObjectGuid).Object as ITaskObject;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Find task in project by name
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="taskName"></param>
        [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
        public static ITaskObject FindTaskByName(int projectHandle, string taskName)
        {
            // Scans every object in the project and returns the first task whose name matches
            // exactly with ==, or null when none matches.
            foreach (Guid objectGuid in AP.Deps.ObjectMgr.GetAllObjects(projectHandle))
            {
                IMetaObjectStub stub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
                if (typeof(ITaskObject).IsAssignableFrom(stub.ObjectType) && stub.Name == taskName)
                    return AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectGuid).Object as ITaskObject;
            }
            return null;
        }

        /// <summary>
        /// Modifica as configurações de uma task
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="taskGuid"></param>
        /// <param name="newInterval">Novo intervalo em milisegundos</param>
        /// <param name="watchDogTimeInMilliseconds">Tempo do watchdog</param>
        public static ITaskObject SetTaskInterval(int projectHandle, Guid taskGuid, int newInterval, int watchDogTimeInMilliseconds)
        {
            // The rename happens before the interval change, so a newInterval of 10 gives a name
            // that ends in "PID10ms".
            AP.Deps.ObjectMgr.RenameObject(projectHandle, taskGuid, GetTaskName(newInterval));

            ITaskObject taskObject = (ITaskObject)AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, taskGuid).Object;
            taskObject.Interval = GetIntervalFormated(newInterval);
            taskObject.Watchdog.Time = GetIntervalFormated(watchDogTimeInMilliseconds);
            // The change is committed through the task's own meta object, and a fresh read view is
            // returned.
            AP.Deps.ObjectMgr.SetObject(taskObject.MetaObject, true, null);

            return (ITaskObject)AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, taskGuid).Object;
        }

        public static string GetTaskName(int interval)
        {
            // The name is the fixed prefix, then "PID", then the interval, then "ms".
            return String.Format("{0}PID{1}ms", "ATPid11efa6fa_", interval);
        }

        public static string GetIntervalFormated(int interval)
        {
            // Produces an IEC-style time literal, so 50 becomes "T#50ms".
            return String.Format(CultureInfo.InvariantCulture, "T#{0}ms", interval);
        }
    }
}
