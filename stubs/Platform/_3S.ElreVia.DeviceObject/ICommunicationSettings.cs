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

    /// <summary>Whether each online operation asks the user to confirm it.</summary>
    public interface ICommunicationSettings2 : ICommunicationSettings
    {
        bool SecureOnlineMode { get; set; }
    }

    public interface ICommunicationSettings4 : ICommunicationSettings2
    {
    }

    public class CommunicationSettings : ICommunicationSettings4
    {
        public Guid Gateway { get; set; }

        public _3S.ElreVia.Core.Online.IDeviceAddress Address { get; set; }

        public bool SecureOnlineMode { get; set; }
    }
}
