// Stand-in for the host platform's zip library: a zip archive read from a stream (over System.IO.Compression).
using System.IO;
using System.IO.Compression;

namespace PELTELOR.ElreVia.Compression.Zip
{
    public class ZipFile
    {
        private readonly ZipArchive _archive;

        public ZipFile(Stream stream)
        {
            _archive = new ZipArchive(stream, ZipArchiveMode.Read, true);
        }

        /// <summary>The entry of that name, or null.</summary>
        public ZipEntry GetEntry(string name)
        {
            return _archive.GetEntry(name) != null ? new ZipEntry(name) : null;
        }

        public Stream GetInputStream(ZipEntry entry)
        {
            return _archive.GetEntry(entry.Name).Open();
        }

        public void Close()
        {
            _archive.Dispose();
        }
    }
}
