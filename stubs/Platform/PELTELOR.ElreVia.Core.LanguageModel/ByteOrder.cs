// Stand-in for the host platform: the byte order of a target's values.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public enum ByteOrder
    {
        Unknown,
        IntelWord,
        MotorolaWord,
        /// <summary>The Intel byte order under its other name.</summary>
        LittleEndian = IntelWord
    }
}
