/*
 * Looks up the active application's stub, adds a new task configuration object directly under it,
 * and returns a reference made from that application's project handle and the guid the add call
 * returns.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.TaskConfig;
using CodeObject;

namespace CdsObjectsHelper.Tasks.Service
{
    /// <summary>
    /// Adds the task configuration to the active application of the primary project.
    /// </summary>
    [TypeGuid("{4B6D8F0A-2C4E-4A6B-8D0F-3E5A7C9B1D2F}")]
    internal class AddNewTaskConfigToProject : IAddNewTaskConfigToProject
    {
        public ObjectRef Execute(string name)
        {
            var application = AP.Deps.FinderFactory.CreateFromActiveApplication().ApplicationStub;
            // The guid AddObject returns, not the Guid.NewGuid() passed in, is the one the
            // returned reference carries.
            var guid = AP.Deps.ObjectMgr.AddObject(application.ProjectHandle, application.ObjectGuid, Guid.NewGuid(), new TaskConfigObject(), name, -1);
            return new ObjectRef(application.ProjectHandle, guid);
        }
    }
}
