// Stand-in for the host platform: marks an object the host stores through its generic archive.
namespace _3S.ElreVia.Core.Objects
{
    public interface IArchivable
    {
    }

    public interface IGenericObject : IArchivable
    {
    }
}
