// Stand-in for the host platform: the device repository as the newer plug-ins ask for it.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceRepository7 : IDeviceRepository3
    {
    }
}
