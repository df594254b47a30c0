// Stand-in for the host platform: the trace manager of a device; it keeps the packet configurations stored
// on the device by packet name.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.Online
{
    public class DeviceTraceManager : IDeviceTraceManager5
    {
        /// <summary>The packets on the device, by name.</summary>
        public IDictionary<string, ITraceMgrPacket> Packets { get; } = new Dictionary<string, ITraceMgrPacket>();

        /// <summary>The packet's configuration as the device holds it; null for a packet it does not hold.</summary>
        public ITraceMgrPacket ReadPacketConfig(string stPacketName)
        {
            Packets.TryGetValue(stPacketName, out ITraceMgrPacket packet);
            return packet;
        }
    }
}
