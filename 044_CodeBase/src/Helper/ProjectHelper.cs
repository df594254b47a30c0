using _3S.ElreVia.Core;

namespace CodeBase.Helper
{
    /// <summary>
    /// Facts about a project of the engine.
    /// </summary>
    public static class ProjectHelper
    {
        /// <summary>
        /// The name of the project's active application; empty when the project has none.
        /// </summary>
        /// <param name="projectHandle">The handle of the project.</param>
        /// <returns>The application's name.</returns>
        public static string GetApplicationName(int projectHandle)
        {
            IProject project = SystemInstances.Engine.Projects.GetProjectByHandle(projectHandle);
            if (project == null || !SystemInstances.ObjectMgr.ExistsObject(projectHandle, project.ActiveApplication))
            {
                return string.Empty;
            }

            return SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, project.ActiveApplication).Name;
        }
    }
}
