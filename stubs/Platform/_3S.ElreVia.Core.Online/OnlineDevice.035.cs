// Stand-in for the host platform: the shared connection to an online device; it answers in-process.
namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice : IOnlineDevice3
    {
        public void SharedConnect(object oKey)
        {
            IsConnected = true;
        }

        public void SharedDisconnect(object oKey)
        {
            IsConnected = false;
        }
    }
}
