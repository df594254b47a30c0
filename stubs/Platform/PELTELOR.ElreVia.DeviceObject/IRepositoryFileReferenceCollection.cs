// Stand-in for the host platform: the additional files of a device description by key, and a file of the device
// repository that knows its path.
namespace PELTELOR.ElreVia.DeviceObject
{
    public interface IRepositoryFileReferenceCollection
    {
        string[] FileRefKeys { get; }

        /// <summary>The file of that key, or null.</summary>
        object this[string stKey] { get; }
    }

    public interface IRepositoryFileReference2
    {
        string GetFilePath { get; }
    }
}
