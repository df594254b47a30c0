// Stand-in for the host platform: the online manager's event while an application is downloaded (after the
// device took the code, before the download is told done), with what the download failed with.
using System;

namespace PELTELOR.ElreVia.Core.Online
{
    public delegate void DuringApplicationDownloadEventHandler(object sender, OnlineEventArgs e);

    public class OnlineDownloadEventArgs2 : OnlineEventArgs
    {
        public OnlineDownloadEventArgs2(Guid guidObject, Exception downloadException)
            : base(guidObject)
        {
            DownloadException = downloadException;
        }

        /// <summary>What the download failed with, or null.</summary>
        public Exception DownloadException { get; }
    }
}
