// Stand-in for the host platform: the factory of the device exporters.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceExporterFactory
    {
    }
}
