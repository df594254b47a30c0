// Stand-in for the host platform: a download to an application and the kind of command that started it.
using System;

namespace PELTELOR.ElreVia.Core.Online
{
    public enum KindOfDownloadCommand
    {
        /// <summary>The download of a login.</summary>
        Login,
        /// <summary>A download with further options.</summary>
        AdvancedDownload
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
