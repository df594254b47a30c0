// Stand-in for the host platform: extra settings of a device scan.
namespace _3S.ElreVia.DeviceScan
{
    public class DeviceScanAdditionalParameters
    {
    }
}
