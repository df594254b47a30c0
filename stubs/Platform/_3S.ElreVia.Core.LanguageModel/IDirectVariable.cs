// Stand-in for the host platform: a parsed direct IEC address such as %IX1.2.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IDirectVariable
    {
    }
}
