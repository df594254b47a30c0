// Stand-in for the host platform: a device object of the device tree.
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject : IObject
    {
        IDeviceIdentification DeviceIdentification { get; }
    }

    public interface IDeviceObject9 : IDeviceObject
    {
    }
}
