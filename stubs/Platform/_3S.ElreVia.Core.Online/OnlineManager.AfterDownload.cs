// Stand-in for the host platform: the online manager (one for both namespaces) tells the visual editor once an
// application was downloaded.
using System;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineManager
    {
        public event PELTELOR.ElreVia.Core.Online.AfterApplicationDownloadEventHandler AfterApplicationDownload;

        private void RaiseAfterApplicationDownload(Guid applicationGuid)
        {
            AfterApplicationDownload?.Invoke(this, new PELTELOR.ElreVia.Core.Online.OnlineEventArgs(applicationGuid));
        }
    }
}
