// Stand-in for the host platform: the online services of the user interface, as a view asks them for its
// online state (the _3S OnlineUIServices answers under this namespace too).
using System;

namespace PELTELOR.ElreVia.OnlineUI
{
    public interface IOnlineUIServices
    {
        bool SelectOnlineState(int projectHandle, Guid objectGuid, out OnlineState onlineState);
    }
}
