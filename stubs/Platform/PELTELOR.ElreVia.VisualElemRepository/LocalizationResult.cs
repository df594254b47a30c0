// Stand-in for the host platform: whether a library held a text in the language asked for.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public enum LocalizationResult
    {
        Found,
        NotFound
    }
}
