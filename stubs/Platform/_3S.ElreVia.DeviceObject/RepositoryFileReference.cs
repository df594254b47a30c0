// Stand-in for the host platform: an additional file of a device description in the device
// repository, read from its path.
using System.IO;

namespace _3S.ElreVia.DeviceObject
{
    public class RepositoryFileReference : IRepositoryFileReference2
    {
        public RepositoryFileReference(string stFilePath)
        {
            GetFilePath = stFilePath;
        }

        public string Name => Path.GetFileName(GetFilePath);

        public string GetFilePath { get; }

        public Stream OpenFileStream() => File.OpenRead(GetFilePath);
    }
}
