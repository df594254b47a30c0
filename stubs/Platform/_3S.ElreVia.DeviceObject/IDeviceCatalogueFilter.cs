// Stand-in for the host platform: decides which installed devices a device catalogue offers.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceCatalogueFilter
    {
        bool Match(IDeviceDescription device);
    }
}
