// Stand-in for the host platform: the online application an editor shows.
using System;

namespace _3S.ElreVia.OnlineUI
{
    public struct OnlineState
    {
        public OnlineState(Guid onlineApplication)
        {
            OnlineApplication = onlineApplication;
        }

        public Guid OnlineApplication { get; }
    }
}
