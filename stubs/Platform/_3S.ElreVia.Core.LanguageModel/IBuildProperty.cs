// Stand-in for the host platform: the build property of an object.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IBuildProperty : _3S.ElreVia.Core.Objects.IObjectProperty
    {
        bool ExcludeFromBuild { get; }
    }
}
