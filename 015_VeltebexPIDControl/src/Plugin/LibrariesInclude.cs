using Veltebex.PIDControl.Plugin.Properties;
using _3S.ElreVia.Core.LanguageModel;
using WeifenLuo.WinFormsUI.ThemeVS2012Light;
using WeifenLuo.WinFormsUI.ThemeVS2015;

namespace Veltebex.PIDControl.Plugin
{
    using System;
    using System.Linq;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.JobManager;
    using _3S.ElreVia.Core.Objects;

    /// <summary>
    ///  ISystemInstancesRequiresInitialization implementation to listen to OnAllSystemInstancesAvailable event, 
    ///  which is called after all SystemInstances are resolved
    /// </summary>
    [TypeGuid("{c9d51c0b-e4ac-4966-a97f-8f0abe3e51b2}"), SystemInterface("Veltebex.PIDControl.Plugin.LibrariesInclude")]
    public class LibrariesInclude : ISystemInstanceRequiresInitialization
    {
        public LibrariesInclude()
        {
        }

        #region ISystemInstanceRequiresInitialization

        /// <summary>
        /// Subscribes to the object added and before compile events.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            // Handlers are attached here rather than in the constructor, because the
            // SystemInstances may not all be resolved before this callback.
            SystemInstances.ObjectMgr.ObjectAdded += OnObjectAdded;
            SystemInstances.LanguageModelMgr.BeforeCompile += OnBeforeCompile;
        }

        /// <summary>
        /// Called before the compiler compiles the primary project;
        /// adds the required libraries if the project holds a PID control object.
        /// </summary>
        /// <param name="sender">Sender of the Event</param>
        /// <param name="e">Event args.</param>
        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            // Before every compile, all objects of the primary project are checked, so libraries
            // are added even when the PID object was created before this add-in was loaded.
            int projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
            AddLibraries(projectHandle, SystemInstances.ObjectMgr.GetAllObjects(projectHandle));
        }

        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            AddLibraries(e.ProjectHandle, e.ObjectGuid);
        }

        private static void AddLibraries(int projectHandle, params Guid[] objectGuids)
        {
            // Adds the libraries when at least one of the given objects is a PID control object.
            // AddLibraryToProject skips libraries that are already referenced, so calling this
            // repeatedly is allowed.
            if (objectGuids.Select(objectGuid => new { objectGuid, mos = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid) })
                .Where(a => typeof(PIDControlObject).IsAssignableFrom(a.mos.ObjectType)).Select(a => a.mos).Any())
            {
                // Each call throws if the library or the project's library manager is missing, and
                // the remaining libraries are then not added.
                LibraryHelper.AddLibraryToProject(projectHandle, "NextoPID", "EVSATRO");
                LibraryHelper.AddLibraryToProject(projectHandle, "SysTime", "System");
                LibraryHelper.AddLibraryToProject(projectHandle, "CAA File", "CAA Technical Workgroup");
                LibraryHelper.AddLibraryToProject(projectHandle, "CAA Callback Extern", "CAA Technical Workgroup");
                LibraryHelper.AddLibraryToProject(projectHandle, "CAA Memory Block Manager Extern", "CAA Technical Workgroup");
                LibraryHelper.AddLibraryToProject(projectHandle, "CAA Ressource Manager Extern", "CAA Technical Workgroup");
                LibraryHelper.AddLibraryToProject(projectHandle, "CAA Types Extern", "CAA Technical Workgroup");
            }
        }

        #endregion
    }
}
