// Stand-in for the host platform: a view that follows the online state, and the services it asks for it
// (which also tell of the logins and logouts of the user interface).
using System;

namespace _3S.ElreVia.OnlineUI
{
    public interface IHasOnlineMode
    {
        OnlineState OnlineState { get; set; }

        bool SelectOnlineState(IOnlineUIServices uiServices, out OnlineState onlineState);
    }

    public interface IHasOnlineMode2 : IHasOnlineMode
    {
        bool NotifyOnly();
    }

    public interface IOnlineUIServices
    {
        bool SelectOnlineState(int projectHandle, Guid objectGuid, out OnlineState onlineState);

        /// <summary>Raised once the user interface is logged in to an application.</summary>
        event EventHandler<OnlineUIServicesEventArgs> AfterLogin;

        /// <summary>Raised once the user interface is logged out of an application.</summary>
        event EventHandler<OnlineUIServicesEventArgs> AfterLogout;
    }

    public class OnlineUIServicesEventArgs : EventArgs
    {
        public OnlineUIServicesEventArgs(Guid onlineApplicationGuid)
        {
            OnlineApplicationGuid = onlineApplicationGuid;
        }

        public Guid OnlineApplicationGuid { get; }
    }
}
