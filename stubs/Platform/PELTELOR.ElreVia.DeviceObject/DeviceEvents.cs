// Stand-in for the host platform: the device manager's event after a device was updated (given another
// description), with the device's identification before the update.
using System;

namespace PELTELOR.ElreVia.DeviceObject
{
    public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);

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

    public class DeviceEventArgs2 : DeviceEventArgs
    {
        public DeviceEventArgs2(int nProjectHandle, Guid objectGuid, Core.Device.IDeviceIdentification deviceIdentificationOld)
            : base(nProjectHandle, objectGuid)
        {
            DeviceIdentificationOld = deviceIdentificationOld;
        }

        /// <summary>The device's identification before the update.</summary>
        public Core.Device.IDeviceIdentification DeviceIdentificationOld { get; }
    }

    /// <summary>A device object that tells whether it is being updated.</summary>
    public interface IDeviceObject7 : IDeviceObject
    {
        bool IsInUpdate { get; }
    }
}
