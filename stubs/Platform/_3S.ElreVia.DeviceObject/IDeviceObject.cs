// Stand-in for the host platform: a device of the device tree with its connectors.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject
    {
    }
}
