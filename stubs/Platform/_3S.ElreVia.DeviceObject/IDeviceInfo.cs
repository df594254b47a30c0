// Stand-in for the host platform: the description of a device type.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceInfo
    {
        string Name { get; }
    }

    public interface IDeviceInfo2 : IDeviceInfo
    {
        string DefaultInstanceName { get; }
    }
}
