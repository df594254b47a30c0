// Stand-in for the host platform: the identification (type, id, version) of a device description.
namespace _3S.ElreVia.Core.Device
{
    public interface IDeviceIdentification
    {
    }
}
