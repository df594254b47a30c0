// Stand-in for the host platform: the device manager: infos on the devices of the projects and buffers of chosen devices.
using System;
using _3S.ElreVia.Core.Device;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public delegate bool DeviceManagerBufferFilter(IDeviceManagerInfo deviceInfo);

    public interface IDeviceManager
    {
        IDeviceManagerBuffer CreateDeviceBuffer(Predicate<IDeviceManagerInfo> filter);

        IDeviceManagerInfo CreateInfo(IDeviceObject device);

        IDeviceManagerInfo CreateInfo(int nProjectHandle, Guid objectGuid);

        IEnumerable<IDeviceManagerInfo> GetChildDevices(IConnector connector);

        IDeviceManagerInfo GetParent(IConnector connector);

        event DeviceEventHandler DevicePlugged;

        event DeviceCancelEventHandler DevicePlugging;

        event DeviceEventHandler DeviceUpdated;
    }
}
