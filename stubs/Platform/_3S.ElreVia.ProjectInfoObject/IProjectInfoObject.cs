// Stand-in for the host platform: the project information object, its named values.
namespace _3S.ElreVia.ProjectInfoObject
{
    public interface IProjectInfoObject : _3S.ElreVia.Core.Objects.IObject
    {
        object GetValue(string stKey);
    }
}
