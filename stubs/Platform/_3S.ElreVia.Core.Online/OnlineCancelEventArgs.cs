// Stand-in for the host platform: a login or logout a handler may cancel, and the handlers of those events.
using System;

namespace _3S.ElreVia.Core.Online
{
    public class OnlineCancelEventArgs : OnlineEventArgs
    {
        public OnlineCancelEventArgs(Guid applicationGuid)
            : base(applicationGuid)
        {
        }

        /// <summary>The exception a handler cancelled with, or null.</summary>
        public Exception Exception { get; private set; }

        public void Cancel(Exception exception)
        {
            Exception = exception;
        }
    }

    public delegate void BeforeApplicationLoginEventHandler(object sender, OnlineCancelEventArgs e);

    public delegate void BeforeApplicationLogoutEventHandler(object sender, OnlineCancelEventArgs e);

    public delegate void BeforeApplicationDownloadEventHandler(object sender, OnlineCancelEventArgs e);

    public delegate void BeforeDeviceLoginEventHandler(object sender, OnlineCancelEventArgs e);
}
