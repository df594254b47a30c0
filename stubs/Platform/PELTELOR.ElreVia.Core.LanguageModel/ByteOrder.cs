// Stand-in for the host platform: the byte order of a target's values.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public enum ByteOrder
    {
        Unknown,
        IntelWord,
        MotorolaWord
    }
}
