// Stand-in for the host platform: the online services of the user interface. The user interface
// logs in and out through the online manager, so its logins and logouts are the online manager's;
// an object's online state is that of its project's active application while it is logged in.
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.OnlineUI
{
    [TypeGuid("{6f2d8b41-9c37-4e5a-b1d0-83a7c5e2f914}")]
    [SystemInterface("_3S.ElreVia.OnlineUI.IOnlineUIServices")]
    public class OnlineUIServices : IOnlineUIServices3, ISystemInstanceRequiresInitialization, PELTELOR.ElreVia.OnlineUI.IOnlineUIServices
    {
        public void OnAllSystemInstancesAvailable()
        {
            var onlineManager = ComponentManager.Singleton.GetSystemInstance<OnlineManager>();
            onlineManager.AfterApplicationLogin += (sender, e) => AfterLogin?.Invoke(this, new OnlineUIServicesEventArgs(e.ApplicationGuid));
            onlineManager.AfterApplicationLogout += (sender, e) => AfterLogout?.Invoke(this, new OnlineUIServicesEventArgs(e.ApplicationGuid));
            AfterLogin += (sender, e) => AdaptOnlineStates();
            AfterLogout += (sender, e) => AdaptOnlineStates();
        }

        /// <summary>The open views of the platform's second namespace that follow the online state take it again.</summary>
        private static void AdaptOnlineStates()
        {
            var frame = PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame as PELTELOR.ElreVia.Core.Views.Frame;
            if (frame == null)
                return;
            foreach (PELTELOR.ElreVia.Core.Views.IView view in frame.GetViews())
                frame.AdaptOnlineState(view);
        }

        public event EventHandler<OnlineUIServicesEventArgs> AfterLogin;

        public event EventHandler<OnlineUIServicesEventArgs> AfterLogout;

        public bool SelectOnlineState(int projectHandle, Guid objectGuid, out OnlineState onlineState)
        {
            onlineState = new OnlineState();
            IProject project = Array.Find(ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.Projects, p => p.Handle == projectHandle);
            if (project == null || !ComponentManager.Singleton.GetSystemInstance<OnlineManager>().GetApplication(project.ActiveApplication).IsLoggedIn)
            {
                return false;
            }
            onlineState.OnlineApplication = project.ActiveApplication;
            return true;
        }

        /// <summary>The same online state, for the views of the PELTELOR namespace.</summary>
        bool PELTELOR.ElreVia.OnlineUI.IOnlineUIServices.SelectOnlineState(int projectHandle, Guid objectGuid, out PELTELOR.ElreVia.OnlineUI.OnlineState onlineState)
        {
            bool bSelected = SelectOnlineState(projectHandle, objectGuid, out OnlineState state);
            onlineState = new PELTELOR.ElreVia.OnlineUI.OnlineState { OnlineApplication = state.OnlineApplication, InstancePath = state.InstancePath };
            return bSelected;
        }
    }
}
