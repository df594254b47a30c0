// Stand-in for the host platform: an application on a device as the online manager sees it; there is
// no device here, so it is logged in only after Login.
namespace _3S.ElreVia.Core.Online
{
    public class OnlineApplication : IOnlineApplication
    {
        public bool IsLoggedIn { get; private set; }

        public void Login() => IsLoggedIn = true;

        public void Logout() => IsLoggedIn = false;
    }
}
