// Stand-in for the host platform: a device that is or was plugged.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Device
{
    public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);

    public delegate void DeviceCancelEventHandler(object sender, DeviceCancelEventArgs e);

    public class DeviceEventArgs : EventArgs
    {
        public DeviceEventArgs(int nProjectHandle, Guid objectGuid)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }
    }

    public class DeviceCancelEventArgs : DeviceEventArgs
    {
        public DeviceCancelEventArgs(int nProjectHandle, Guid objectGuid, string deviceIdentification)
            : base(nProjectHandle, objectGuid)
        {
            DeviceIdentification = deviceIdentification;
        }

        public string DeviceIdentification { get; }

        public bool Cancel { get; set; }
    }
}
