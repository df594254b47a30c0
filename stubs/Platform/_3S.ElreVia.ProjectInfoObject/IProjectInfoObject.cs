// Stand-in for the host platform: the project information object's values by key.
namespace _3S.ElreVia.ProjectInfoObject
{
    public interface IProjectInfoObject : _3S.ElreVia.Core.Objects.IObject
    {
        /// <summary>The value stored under the key (such as "Project Profile"); empty text when none is.</summary>
        object GetValue(string key);

        /// <summary>Stores the value under the key.</summary>
        void PutValue(string key, object value);
    }
}
