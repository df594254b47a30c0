// Stand-in for the host platform: creates the scanner for a device type.
namespace _3S.ElreVia.DeviceScan
{
    public interface IDeviceScannerFactory
    {
    }

    public interface IDeviceScannerFactory2 : IDeviceScannerFactory
    {
    }
}
