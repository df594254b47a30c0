// Stand-in for the host platform: a device description found for a scanned device.
namespace _3S.ElreVia.DeviceScan
{
    public interface IDeviceDescription
    {
    }
}
