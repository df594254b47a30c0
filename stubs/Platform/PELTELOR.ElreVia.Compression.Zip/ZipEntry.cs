// Stand-in for the host platform's zip library: an entry of a zip archive, by its name.
namespace PELTELOR.ElreVia.Compression.Zip
{
    public class ZipEntry
    {
        public ZipEntry(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
