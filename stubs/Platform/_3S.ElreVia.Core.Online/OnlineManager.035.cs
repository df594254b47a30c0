// Stand-in for the host platform: the online devices. No device answers here: connecting to one
// fails as for a device that is not reachable.
using System;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineManager : IOnlineManager
    {
        public IOnlineDevice GetOnlineDevice(Guid deviceGuid)
        {
            return new OnlineDevice(deviceGuid);
        }

        private sealed class OnlineDevice : IOnlineDevice3
        {
            private readonly Guid _deviceGuid;

            internal OnlineDevice(Guid deviceGuid)
            {
                _deviceGuid = deviceGuid;
            }

            public void SharedConnect(object oKey)
            {
                throw new DeviceNotConnectedException();
            }

            public void SharedDisconnect(object oKey)
            {
            }

            public void WriteVariables(IOnlineVarRef[] varRefs)
            {
                throw new DeviceNotConnectedException();
            }
        }
    }
}
