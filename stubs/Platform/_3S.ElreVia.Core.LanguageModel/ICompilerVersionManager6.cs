// Stand-in for the host platform: the compiler version manager.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ICompilerVersionManager6 : ICompilerVersionManager5
    {
    }
}
