// Stand-in for the host platform: a device object of the device tree (version 9 of the interface;
// it adds nothing the parts call).
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject9 : IDeviceObject2
    {
    }
}
