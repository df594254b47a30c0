using System;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeObject
{
    /// <summary>
    /// What a device cache's predicate reads of one device: its device object and identification.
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

    /// <summary>
    /// The project's devices that satisfy a predicate. A device is read and asked about each time
    /// the cache is asked, so a device that changed is answered as it stands.
    /// </summary>
    public class DeviceObjectCache
    {
        private readonly Func<DeviceObjectCacheInfo, bool> isCached;

        public DeviceObjectCache(Func<DeviceObjectCacheInfo, bool> isCached)
        {
            this.isCached = isCached;
        }

        /// <summary>
        /// Whether the stub's device satisfies the predicate; false for no stub or an object that is
        /// no device.
        /// </summary>
        public bool ContainsDevice(IMetaObjectStub stub)
        {
            var device = stub?.To<IDeviceObject>();
            return device != null && isCached(new DeviceObjectCacheInfo(device));
        }
    }
}
