/*
 * Reports whether the primary project's active application is logged in online.
 */
#region namespaces

using _3S.ElreVia.Core;
using Evsatro.Devices.ShapeControllers.DevicesBase;

#endregion

namespace Evsatro.DiagramEditor.Base.Helpers
{
    public static class LoginHelper
    {
        public static bool IsLogged()
        {
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            // The checks short-circuit, so no application lookup happens without a project and a
            // non-empty active application id.
            if (project != null && 
                project.ActiveApplication != System.Guid.Empty && 
                AP.Deps.OnlineMgr.GetApplication(project.ActiveApplication).IsLoggedIn)
            {
                return true;
            }

            return false;
        }
    }
}
