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
        Nothing,
        // the IEC names the code generation writes into type tests (ToString, upper-cased)
        BOOL = Bool,
        BYTE = Byte,
        WORD = Word,
        DWORD = DWord,
        SINT = SInt,
        INT = Int,
        DINT = DInt,
        LINT,
        USINT,
        UINT,
        UDINT,
        ULINT,
        LWORD,
        REAL,
        LREAL,
        STRING,
        WSTRING,
        TIME,
        DATE,
        DATE_AND_TIME,
        TIME_OF_DAY,
        /// <summary>Any bit string type; a type list starting with it stands for any basic type.</summary>
        __XWORD,
        // the mixed-case names the visualisation's code generation converts between (upper-cased, the IEC names)
        UDInt = UDINT,
        String = STRING,
        WString = WSTRING,
        // the bit-string classes the element-look code converts its parameter from (XWORD from 3.5.5 on, ULOGIC before); values of their own, apart from the names above
        XWORD = __XWORD + 100,
        ULOGIC = __XWORD + 101,
        // the .NET-style names the visualisation's code generation converts between
        UInt32 = UDINT,
        Int32 = DINT,
        /// <summary>A literal of no particular IEC type: its type follows from where it is used.</summary>
        Data,
        // the host's own names (T_...), as the visualisation's variable assignments use them. They are members of
        // their own (numbered apart, as the member before them may be an alias), not further names of the classes
        // above: a class's name (ToString) must stay its IEC name, which the generated code writes (the builder
        // writes a T_ class under its IEC name, see LanguageModelBuilder.IecTypeName).
        T_BIT = 64,
        T_POINTER,
        T_ENUM,
        /// <summary>Any numeric type: a conversion from it converts whatever numeric type the value has.</summary>
        T_ANY_NUM,
        T_BOOL,
        T_BYTE,
        T_WORD,
        T_DWORD,
        T_LWORD,
        T_SINT,
        T_INT,
        T_DINT,
        T_LINT,
        T_USINT,
        T_UINT,
        T_UDINT,
        T_ULINT,
        T_REAL,
        T_LREAL,
        T_STRING,
        T_WSTRING,
        T_TIME,
        T_DATE,
        T_DATEANDTIME,
        T_TIMEOFDAY,
        /// <summary>A REFERENCE TO type.</summary>
        Reference,
        Enum = T_ENUM
    }
}
