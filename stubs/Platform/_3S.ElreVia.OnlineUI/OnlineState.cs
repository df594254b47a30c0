// Stand-in for the host platform: the online state an editor works in (the logged-in application, if any).
using System;

namespace _3S.ElreVia.OnlineUI
{
    public struct OnlineState
    {
        public Guid OnlineApplication;
        public string InstancePath;
    }
}
