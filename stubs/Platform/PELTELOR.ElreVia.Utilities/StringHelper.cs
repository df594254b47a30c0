// Stand-in for the host platform: the line an editor's description shows for its online state: "Offline", or
// "Online: " with the logged-in application's name (as the object manager holds it) and the instance path, if any.
using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.Utilities
{
    public static class StringHelper
    {
        public static string GetOnlineStateString(Guid gdOnlineApplication, string stInstancePath)
        {
            if (gdOnlineApplication == Guid.Empty)
                return "Offline";
            string stApplication = gdOnlineApplication.ToString();
            ObjectManager om = new ObjectManager();
            foreach (IProject project in SystemInstances.Engine.Projects.Projects)
            {
                IMetaObjectStub mos = om.GetMetaObjectStub(project.Handle, gdOnlineApplication);
                if (mos != null)
                    stApplication = om.GetFullName(project.Handle, gdOnlineApplication);
            }
            return string.IsNullOrEmpty(stInstancePath) ? "Online: " + stApplication : "Online: " + stApplication + " (" + stInstancePath + ")";
        }
    }
}
