// Stand-in for the host platform: the language model manager with the location and code generation events.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager15 : ILanguageModelManager10
    {
        event CompileEventHandler BeforeLocation;

        event CompileEventHandler AfterLocation;

        event CompileEventHandler AfterGenerateCode;
    }
}
