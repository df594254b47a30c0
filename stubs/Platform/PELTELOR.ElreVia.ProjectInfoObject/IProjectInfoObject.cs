// Stand-in for the host platform: the project information object's values by key, as the element plug-in reads them
// (whether a library project provides visualisation structures or elements).
namespace PELTELOR.ElreVia.ProjectInfoObject
{
    public interface IProjectInfoObject : PELTELOR.ElreVia.Core.Objects.IObject
    {
        bool ContainsValue(string key);

        object GetValue(string key);
    }
}
