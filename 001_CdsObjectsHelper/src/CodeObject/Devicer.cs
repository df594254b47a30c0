using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeObject
{
    /// <summary>
    /// Reads device data through an object's stub.
    /// </summary>
    public static class Devicer
    {
        /// <summary>The identification of the device the stub stands for; null for other objects.</summary>
        public static IDeviceIdentification GetDeviceIdentification(this IMetaObjectStub stub)
        {
            return stub.To<IDeviceObject>()?.DeviceIdentification;
        }

        /// <summary>The device type of the host's programmable controllers.</summary>
        private const int PlcDeviceType = 4096;

        /// <summary>Whether the identification is of a programmable controller.</summary>
        public static bool IsPlcDevice(IDeviceIdentification deviceIdentification)
        {
            return deviceIdentification != null && deviceIdentification.Type == PlcDeviceType;
        }

        public static bool IsPlcDevice(IDeviceObject device)
        {
            return IsPlcDevice(device?.DeviceIdentification);
        }

        public static bool IsPlcDevice(IMetaObjectStub stub)
        {
            return IsPlcDevice(stub?.GetDeviceIdentification());
        }
    }
}
