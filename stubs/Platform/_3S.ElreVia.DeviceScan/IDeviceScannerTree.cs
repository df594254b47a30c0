// Stand-in for the host platform: a scanner that lists the scanned devices as a tree.
namespace _3S.ElreVia.DeviceScan
{
    public interface IDeviceScannerTree
    {
    }
}
