using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.TaskConfig;
using CodeObject;

namespace CdsObjectsHelper.Tasks.Service
{
    /// <summary>
    /// Adds a task to the task configuration of the primary project's active application.
    /// </summary>
    [TypeGuid("{5C7E9A1B-3D5F-4B7C-9E1A-4F6B8D0C2E3A}")]
    internal class AddNewTaskToProject : IAddNewTaskToProject
    {
        public ObjectRef Execute(string name)
        {
            var taskConfig = AP.Deps.FinderFactory.CreateFromActiveApplication().GetTaskConfig();
            var guid = AP.Deps.ObjectMgr.AddObject(taskConfig.ProjectHandle, taskConfig.ObjectGuid, Guid.NewGuid(), new TaskObject(), name, -1);
            return new ObjectRef(taskConfig.ProjectHandle, guid);
        }
    }
}
