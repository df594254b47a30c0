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
        cWString = WString,
        Array,
        T_ARRAY = Array,
        Userdef,
        Enum,
        Float = Real,
        Double = LReal,
        TYPE_REFERENCE = Enum + 1,
        /// <summary>A function block type.</summary>
        FB,
        /// <summary>STRING, the single-byte string.</summary>
        StringSingleByte = String,
        /// <summary>No type could be found.</summary>
        Unknown = FB + 1
    }
}
