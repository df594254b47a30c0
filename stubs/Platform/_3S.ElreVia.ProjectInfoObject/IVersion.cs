// Stand-in for the host platform: a version number.
namespace _3S.ElreVia.ProjectInfoObject
{
    public interface IVersion
    {
    }
}
