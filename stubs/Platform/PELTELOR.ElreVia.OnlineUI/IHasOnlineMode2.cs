// Stand-in for the host platform: a view that follows the online state (the same as the _3S one, under the
// namespace the visualisation editor uses).
namespace PELTELOR.ElreVia.OnlineUI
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
}
