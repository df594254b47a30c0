// Stand-in for the host platform: the class of an IEC data type.
namespace _3S.ElreVia.Core.LanguageModel
{
    public enum TypeClass
    {
        Bool,
        Bit,
        Byte,
        Word,
        DWord,
        LWord,
        SInt,
        Int,
        DInt,
        LInt,
        USInt,
        UInt,
        UDInt,
        ULInt,
        Real,
        LReal,
        String
    }
}
