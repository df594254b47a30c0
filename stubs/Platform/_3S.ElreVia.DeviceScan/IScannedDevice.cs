// Stand-in for the host platform: a device found by a device scan.
namespace _3S.ElreVia.DeviceScan
{
    public interface IScannedDevice
    {
    }
}
