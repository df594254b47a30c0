// Stand-in for the host platform: what a cross reference node was found as, a variable of the language model
// or a virtual one that an object's own configuration names.
namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    public enum CrossRefSearchType
    {
        Variable,
        Virtual
    }
}
