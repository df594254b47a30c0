// Stand-in for the host platform: the manager of the compiler versions a project may use.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ICompilerVersionManager6
    {
    }
}
