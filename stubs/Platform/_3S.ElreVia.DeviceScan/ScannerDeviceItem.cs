// Stand-in for the host platform: an item of the device scan dialog's list.
namespace _3S.ElreVia.DeviceScan
{
    public class ScannerDeviceItem
    {
        public IScannedDevice Device;
    }
}
