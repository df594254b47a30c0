// Stand-in for the host platform: an object's build property (whether the object is left out of the build).
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IBuildProperty3 : IBuildProperty
    {
        /// <summary>Whether the object is left out of the build of its own application.</summary>
        bool ExcludeFromBuildLocal { get; }
    }
}
