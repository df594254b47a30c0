// Stand-in for the host platform: the online manager. Applications and devices are logged in by their GUID.
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.Online
{
    public class OnlineManager : IOnlineManager4
    {
        private static readonly HashSet<Guid> s_onlineApplications = new HashSet<Guid>();
        private static readonly HashSet<Guid> s_onlineDevices = new HashSet<Guid>();

        public void SetApplicationOnline(Guid applicationGuid, bool bOnline)
        {
            if (bOnline)
                s_onlineApplications.Add(applicationGuid);
            else
                s_onlineApplications.Remove(applicationGuid);
        }

        public void SetDeviceOnline(Guid deviceGuid, bool bOnline)
        {
            if (bOnline)
                s_onlineDevices.Add(deviceGuid);
            else
                s_onlineDevices.Remove(deviceGuid);
        }

        public bool IsAnyApplicationInPrimaryProjectOnline() => s_onlineApplications.Count > 0;

        public bool IsAnyDeviceInPrimaryProjectOnline() => s_onlineDevices.Count > 0;
    }
}
