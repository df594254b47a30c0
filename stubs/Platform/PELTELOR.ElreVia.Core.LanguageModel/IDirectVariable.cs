// Stand-in for the host platform: a direct (located) address of a variable; no member of it is called yet.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IDirectVariable
    {
    }
}
