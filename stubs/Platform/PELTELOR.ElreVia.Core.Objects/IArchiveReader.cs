// Stand-in for the host platform: the binary archive reader and writer the object manager stores objects with.
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IArchiveReader
    {
    }

    public interface IArchiveWriter
    {
    }
}
