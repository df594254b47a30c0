// Stand-in for the host platform: the structure of a project (later version).
namespace _3S.ElreVia.Core.Objects
{
    public interface IProjectStructure2 : IProjectStructure
    {
    }
}
