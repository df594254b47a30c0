// Stand-in for the host platform: a scanned device as the scan dialog shows it.
namespace _3S.ElreVia.DeviceScan
{
    public class ScannerDeviceItem
    {
    }
}
