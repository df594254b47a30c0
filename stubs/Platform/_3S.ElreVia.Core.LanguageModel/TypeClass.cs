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
        String,
        WString,
        None,
        cNone = None,
        cBool = Bool,
        cByte = Byte,
        cWord = Word,
        cDWord = DWord,
        cLWord = LWord,
        cSInt = SInt,
        cInt = Int,
        cDInt = DInt,
        cLInt = LInt,
        cUsInt = USInt,
        cUInt = UInt,
        cUDInt = UDInt,
        cULInt = ULInt,
        cReal = Real,
        cLReal = LReal,
        cString = String,
        cWString = WString
    }
}
