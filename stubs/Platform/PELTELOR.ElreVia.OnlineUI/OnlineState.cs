// Stand-in for the host platform: the online state an editor works in (the logged-in application, if any, and
// the instance path it shows).
using System;

namespace PELTELOR.ElreVia.OnlineUI
{
    public struct OnlineState
    {
        public Guid OnlineApplication;
        public string InstancePath;
    }
}
