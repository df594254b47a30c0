// Stand-in for the host platform: the language model manager (compile contexts, converters of IEC literals).
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager
    {
    }
}
