// Stand-in for the host platform: a device that is or was plugged or updated, with the device's
// identification where the device manager knows it.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.DeviceObject
{
    public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);

    public delegate void DeviceCancelEventHandler(object sender, DeviceCancelEventArgs e);

    public class DeviceEventArgs : EventArgs
    {
        public DeviceEventArgs(int nProjectHandle, Guid objectGuid, IDeviceIdentification deviceIdentification = null)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = objectGuid;
            DeviceIdentification = deviceIdentification;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        public IDeviceIdentification DeviceIdentification { get; }
    }

    public class DeviceCancelEventArgs : DeviceEventArgs
    {
        public DeviceCancelEventArgs(int nProjectHandle, Guid objectGuid, string deviceIdentification)
            : base(nProjectHandle, objectGuid)
        {
            DeviceIdentification = deviceIdentification;
        }

        public new string DeviceIdentification { get; }

        public bool Cancel { get; set; }
    }
}
