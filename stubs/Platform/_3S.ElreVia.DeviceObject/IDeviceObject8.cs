// Stand-in for the host platform: a later version of the device object interface.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject8 : IDeviceObject5
    {
    }
}
