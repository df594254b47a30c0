// Stand-in for the host platform: the build property of an object (the defines it compiles with).
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IBuildProperty
    {
        string CompilerDefines { get; set; }
    }
}
