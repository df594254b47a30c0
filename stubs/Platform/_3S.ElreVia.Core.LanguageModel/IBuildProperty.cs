// Stand-in for the host platform: the build property of an object.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IBuildProperty : _3S.ElreVia.Core.Objects.IObjectProperty
    {
        bool ExcludeFromBuild { get; set; }

        bool External { get; set; }

        bool EnableSystemCall { get; set; }

        string CompilerDefines { get; set; }
    }

    public interface IBuildProperty2 : IBuildProperty
    {
        bool LinkAlways { get; set; }
    }

    public interface IBuildProperty3 : IBuildProperty2
    {
        bool ExcludeFromBuildLocal { get; set; }
    }
}
