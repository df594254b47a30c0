// Stand-in for the host platform: an application on a device as the online manager sees it; the
// device is the in-process OnlineDevice, connected by Login.
using System;

namespace _3S.ElreVia.Core.Online
{
    public class OnlineApplication : IOnlineApplication9
    {
        public OnlineApplication(Guid applicationGuid)
        {
            ApplicationGuid = applicationGuid;
        }

        public Guid ApplicationGuid { get; }

        public bool IsLoggedIn { get; private set; }

        /// <summary>Nothing runs before a login; a logged-in application runs.</summary>
        public ApplicationState ApplicationState => IsLoggedIn ? ApplicationState.run : ApplicationState.none;

        public IOnlineDevice OnlineDevice { get; } = new OnlineDevice();

        public event AfterApplicationResetEventHandler AfterApplicationReset;

        public void Login() => IsLoggedIn = ((OnlineDevice)OnlineDevice).IsConnected = true;

        public void Logout() => IsLoggedIn = false;

        public void Reset(ResetOption option)
        {
            AfterApplicationReset?.Invoke(this, new OnlineResetEventArgs(ApplicationGuid, option));
        }
    }
}
