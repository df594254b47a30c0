// Stand-in for the host platform: a download of an application and its kind.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public enum KindOfDownloadCommand
    {
        DownloadApplication,
        OnlineChange
    }

    public class OnlineDownloadEventArgs : OnlineEventArgs
    {
        public OnlineDownloadEventArgs(Guid guidObject, KindOfDownloadCommand kindOf)
            : base(guidObject)
        {
            KindOf = kindOf;
        }

        public KindOfDownloadCommand KindOf { get; }
    }
}
