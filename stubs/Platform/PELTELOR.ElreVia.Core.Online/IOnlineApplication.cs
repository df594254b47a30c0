// Stand-in for the host platform: an application on a device, and the connection to that device.
namespace PELTELOR.ElreVia.Core.Online
{
    public interface IOnlineApplication
    {
        IOnlineDevice OnlineDevice { get; }

        bool IsLoggedIn { get; }

        ApplicationState ApplicationState { get; }
    }

    public interface IOnlineDevice9 : IOnlineDevice
    {
    }
}
