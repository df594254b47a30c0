// Stand-in for the host platform: the online device of each device object, one per device guid, and the gateways it knows.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineManager : IOnlineManager
    {
        private readonly Dictionary<Guid, OnlineDevice> _devices = new Dictionary<Guid, OnlineDevice>();

        public IOnlineDevice GetOnlineDevice(Guid deviceGuid)
        {
            if (!_devices.TryGetValue(deviceGuid, out OnlineDevice device))
                _devices[deviceGuid] = device = new OnlineDevice { DeviceObjectGuid = deviceGuid };
            return device;
        }

        /// <summary>The gateways the online manager knows.</summary>
        public List<Gateway> Gateways { get; } = new List<Gateway>();

        public IGateway GetGateway(Guid gatewayGuid) => Gateways.Find(gateway => gateway.GatewayGuid == gatewayGuid);
    }
}
