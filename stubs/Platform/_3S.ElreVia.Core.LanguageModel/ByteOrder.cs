// Stand-in for the host platform: the byte order of a target's values.
namespace _3S.ElreVia.Core.LanguageModel
{
    public enum ByteOrder
    {
        IntelWord,
        MotorolaWord
    }
}
