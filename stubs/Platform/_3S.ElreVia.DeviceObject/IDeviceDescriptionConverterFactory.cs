// Stand-in for the host platform: creates the converter for a kind of description file.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceDescriptionConverterFactory
    {
        string Name { get; }

        string FileFilter { get; }

        IDeviceDescriptionConverter Create();
    }
}
