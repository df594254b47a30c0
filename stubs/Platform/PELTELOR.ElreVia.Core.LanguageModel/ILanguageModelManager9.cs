// Stand-in for the host platform.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager9
    {
    }
}
