// Stand-in for the host platform: the project information object.
namespace _3S.ElreVia.ProjectInfoObject
{
    public interface IProjectInfoObject3 : IProjectInfoObject
    {
    }
}
