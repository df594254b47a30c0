// Stand-in for the host platform: the identification of a device type: its type number and id.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Device
{
    public class DeviceIdentification : IDeviceIdentification
    {
        public DeviceIdentification(int type, string id)
        {
            Type = type;
            Id = id;
        }

        public int Type { get; }

        public string Id { get; }
    }
}
