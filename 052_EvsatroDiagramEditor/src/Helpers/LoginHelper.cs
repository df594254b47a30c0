/*
 * Reports whether the primary project's active application is logged in online, and returns false
 * when there is no primary project or no active application.
 */
using System;
using _3S.ElreVia.Core;

namespace Evsatro.DiagramEditor.Helpers
{
    public class LoginHelper
    {
        public static bool IsLogged()
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null && project.ActiveApplication != Guid.Empty)
            {
                if (SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication).IsLoggedIn)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
