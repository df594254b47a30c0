// Stand-in for the host platform: a device's communication settings (the gateway it is reached
// through), and the settings a device object holds.
using System;

namespace _3S.ElreVia.DeviceObject
{
    public interface ICommunicationSettings
    {
        Guid Gateway { get; set; }
    }

    public class CommunicationSettings : ICommunicationSettings
    {
        public Guid Gateway { get; set; }
    }
}
