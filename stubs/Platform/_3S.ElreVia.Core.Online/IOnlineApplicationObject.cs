// Stand-in for the host platform: an application object as the online manager sees it: the device it runs on.
namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineApplicationObject : Objects.IObject
    {
        System.Guid DeviceGuid { get; }
    }
}
