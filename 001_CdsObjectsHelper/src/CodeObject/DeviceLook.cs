using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace CodeObject
{
    /// <summary>
    /// A kind of device: which identifications belong to it, and where to look for such devices
    /// from a reference object.
    /// </summary>
    public class DeviceLook : IDeviceLook
    {
        private readonly Func<IDeviceIdentification, bool> isDevice;

        private readonly Func<IMetaObjectStub, IEnumerable<IMetaObjectStub>> candidatesFrom;

        public DeviceLook(Func<IDeviceIdentification, bool> isDevice, Func<IMetaObjectStub, IEnumerable<IMetaObjectStub>> candidatesFrom)
        {
            this.isDevice = isDevice;
            this.candidatesFrom = candidatesFrom;
        }

        /// <summary>A kind of device that is told by its identification only; it names no place to look for such devices.</summary>
        public DeviceLook(Func<IDeviceIdentification, bool> isDevice)
            : this(isDevice, referenceStub => Enumerable.Empty<IMetaObjectStub>())
        {
        }

        public bool IsDevice(IDeviceIdentification deviceIdentification)
        {
            return deviceIdentification != null && isDevice(deviceIdentification);
        }

        public bool IsDevice(IMetaObjectStub stub)
        {
            return IsDevice(stub?.GetDeviceIdentification());
        }

        /// <summary>The devices of this kind among the candidates of the reference object.</summary>
        public IEnumerable<IMetaObjectStub> GetDevicesFrom(IMetaObjectStub referenceStub)
        {
            return (candidatesFrom(referenceStub) ?? Enumerable.Empty<IMetaObjectStub>()).Where(IsDevice);
        }

        public bool HasDevice(IMetaObjectStub referenceStub)
        {
            return GetDevicesFrom(referenceStub).Any();
        }

        public bool IsDevice(_3S.ElreVia.DeviceObject.IDeviceObject deviceObject)
        {
            return IsDevice(deviceObject?.DeviceIdentification);
        }
    }
}
