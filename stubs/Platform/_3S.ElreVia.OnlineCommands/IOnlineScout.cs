// Stand-in for the host platform: the service that watches online operations and reports each one.
namespace _3S.ElreVia.OnlineCommands
{
    public interface IOnlineScout
    {
        event System.EventHandler<_3S.ElreVia.Core.Online.OnlineEventArgs2> OperationDetected;
    }
}
