// Stand-in for the host platform: the type, id and version that identify a device.
namespace _3S.ElreVia.Core.Device
{
    public interface IDeviceIdentification
    {
        int Type { get; }

        string Id { get; }

        string Version { get; }
    }
}
