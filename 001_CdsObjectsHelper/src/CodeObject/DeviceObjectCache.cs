using System;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeObject
{
    /// <summary>
    /// Tells which devices match the predicate it is made with. The answer is taken from the device
    /// as it is when asked (the object manager serves the objects from memory), so it never goes
    /// stale when a device changes.
    /// </summary>
    public class DeviceObjectCache
    {
        private readonly Func<DeviceObjectCacheInfo, bool> _predicate;

        public DeviceObjectCache(Func<DeviceObjectCacheInfo, bool> predicate)
        {
            _predicate = predicate;
        }

        /// <summary>Whether the stub is of a device that matches; false for none or another object.</summary>
        public bool ContainsDevice(IMetaObjectStub stub)
        {
            var device = stub?.To<IDeviceObject>();
            return device != null && _predicate(new DeviceObjectCacheInfo(device));
        }
    }
}
