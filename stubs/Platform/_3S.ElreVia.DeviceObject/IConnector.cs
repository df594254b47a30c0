// Stand-in for the host platform: a connector of a device object: its module type, parameters and the device it sits on.
namespace _3S.ElreVia.DeviceObject
{
    public interface IConnector
    {
    }
}
