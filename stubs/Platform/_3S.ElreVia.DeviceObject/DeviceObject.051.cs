// Stand-in for the host platform: the device object as the later interface versions name it.
namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : IDeviceObject8
    {
    }
}
