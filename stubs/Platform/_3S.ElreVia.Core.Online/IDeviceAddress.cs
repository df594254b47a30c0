// Stand-in for the host platform: the address of a device behind a gateway.
namespace _3S.ElreVia.Core.Online
{
    public interface IDeviceAddress
    {
    }
}
