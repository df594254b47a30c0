// Stand-in for the host platform: a view that follows the online state, and the services it asks for it.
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
    }
}
