// Stand-in for the host platform: the language model utilities service: its pre-compile utilities.
namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    public interface ILanguageModelUtilities2
    {
        IPreCompileUtilities PreCompileUtils { get; }

        ICompileUtilities CompileUtils { get; }
    }
}
