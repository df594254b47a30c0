// Stand-in for the host platform: the online manager (one for both namespaces) tells the visualisation object
// while it downloads an application.
using System;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineManager
    {
        public event PELTELOR.ElreVia.Core.Online.DuringApplicationDownloadEventHandler DuringApplicationDownload;

        PELTELOR.ElreVia.Core.Online.IOnlineDevice PELTELOR.ElreVia.Core.Online.IOnlineManager2.GetOnlineDevice(Guid deviceGuid)
        {
            return (OnlineDevice)GetOnlineDevice(deviceGuid);
        }

        private void RaiseDuringApplicationDownload(Guid applicationGuid)
        {
            DuringApplicationDownload?.Invoke(this, new PELTELOR.ElreVia.Core.Online.OnlineDownloadEventArgs2(applicationGuid, null));
        }
    }
}
