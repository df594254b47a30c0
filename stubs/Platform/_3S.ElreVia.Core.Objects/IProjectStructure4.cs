// Stand-in for the host platform: a later version of the project structure (the transaction event is
// IProjectStructure2's).
namespace _3S.ElreVia.Core.Objects
{
    public interface IProjectStructure4 : IProjectStructure2
    {
    }
}
