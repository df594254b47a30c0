// Stand-in for the host platform: the class of an IEC data type.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public enum TypeClass
    {
        Bool,
        Byte,
        Word,
        DWord,
        SInt,
        Int,
        DInt,
        Structure,
        Userdef,
        Nothing
    }
}
