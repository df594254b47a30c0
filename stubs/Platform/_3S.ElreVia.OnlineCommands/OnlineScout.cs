// Stand-in for the host platform: the service that watches online operations and reports each one (here the
// application downloads of the online manager stand-in, before they run; a listener that throws stops the download).
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{c3a61e27-5b0d-4f8e-9d52-7e1f0a4b6c19}")]
    public class OnlineScout : IOnlineScout
    {
        public OnlineScout()
        {
            ComponentManager.Singleton.GetSystemInstance<OnlineManager>().BeforeApplicationDownload +=
                (sender, e) => OperationDetected?.Invoke(this, new OnlineEventArgs2(e.ApplicationGuid, OnlineEventCause.BeforeApplicationDownload));
        }

        public event EventHandler<OnlineEventArgs2> OperationDetected;
    }
}
