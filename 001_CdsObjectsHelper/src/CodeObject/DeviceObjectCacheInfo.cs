using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace CodeObject
{
    /// <summary>
    /// What a <see cref="DeviceObjectCache"/> hands its predicate of one device: the device object
    /// and its identification.
    /// </summary>
    public class DeviceObjectCacheInfo
    {
        public DeviceObjectCacheInfo(IDeviceObject deviceObject)
        {
            DeviceObject = deviceObject;
        }

        public IDeviceObject DeviceObject { get; }

        public IDeviceIdentification DeviceIdentification => DeviceObject.DeviceIdentification;
    }
}
