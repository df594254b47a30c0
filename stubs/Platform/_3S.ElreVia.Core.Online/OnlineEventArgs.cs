// Stand-in for the host platform: tells which application an online event is about, and the handlers of those events.
using System;

namespace _3S.ElreVia.Core.Online
{
    public class OnlineEventArgs : EventArgs
    {
        public OnlineEventArgs(Guid applicationGuid)
        {
            ApplicationGuid = applicationGuid;
        }

        public Guid ApplicationGuid { get; }
    }

    public delegate void AfterApplicationLoginEventHandler(object sender, OnlineEventArgs e);

    public delegate void AfterApplicationLogoutEventHandler(object sender, OnlineEventArgs e);

    public delegate void ApplicationStateChangedEventHandler(object sender, OnlineEventArgs e);
}
