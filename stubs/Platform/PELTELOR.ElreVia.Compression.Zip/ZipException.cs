// Stand-in for the host platform's zip library: a zip archive that can't be read as it should.
namespace PELTELOR.ElreVia.Compression.Zip
{
    public class ZipException : System.Exception
    {
    }
}
