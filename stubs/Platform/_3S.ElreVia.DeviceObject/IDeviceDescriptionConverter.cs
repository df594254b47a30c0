// Stand-in for the host platform: converts a foreign description file into device descriptions.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceDescriptionConverter
    {
    }
}
