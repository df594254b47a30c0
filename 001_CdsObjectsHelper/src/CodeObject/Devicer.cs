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
    }
}
