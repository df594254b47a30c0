// Stand-in for the host platform: the online manager (which applications and devices are logged in).
namespace PELTELOR.ElreVia.Core.Online
{
    public interface IOnlineManager4
    {
        bool IsAnyApplicationInPrimaryProjectOnline();
        bool IsAnyDeviceInPrimaryProjectOnline();
    }
}
