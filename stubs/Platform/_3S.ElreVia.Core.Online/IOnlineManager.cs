// Stand-in for the host platform: the online manager (applications, devices, watches).
namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineManager
    {
        IOnlineDevice GetOnlineDevice(System.Guid deviceGuid);
    }
}
