// Stand-in for the host platform: the language model manager that compiles applications.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager
    {
        event CompileEventHandler BeforeCompile;

        event CompileEventHandler AfterCompile;
    }
}
