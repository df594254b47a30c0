// Stand-in for the host platform: the online application as the newer plug-ins ask for it.
namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineApplication16 : IOnlineApplication13
    {
        event AfterApplicationLoginEventHandler AfterApplicationLogin;

        event AfterApplicationLogoutEventHandler AfterApplicationLogout;
    }
}
