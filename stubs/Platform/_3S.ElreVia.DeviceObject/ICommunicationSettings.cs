// Stand-in for the host platform: a device's communication settings (the gateway it is reached
// through), and the settings a device object holds.
using System;

namespace _3S.ElreVia.DeviceObject
{
    public interface ICommunicationSettings
    {
        Guid Gateway { get; set; }

        _3S.ElreVia.Core.Online.IDeviceAddress Address { get; set; }
    }

    public class CommunicationSettings : ICommunicationSettings
    {
        public Guid Gateway { get; set; }

        public _3S.ElreVia.Core.Online.IDeviceAddress Address { get; set; }
    }
}
