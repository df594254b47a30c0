// Stand-in for the host platform: the EtherCAT online services of a slave: the master and slave they address and the connection to the device.
using System;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.DeviceEditorEthercat
{
    public interface IETCServices
    {
        Guid MasterGuid { get; set; }

        Guid SlaveGuid { get; set; }

        ushort SlaveAddress { get; set; }

        IOnlineDevice OnlineDevice { get; set; }
    }
}
