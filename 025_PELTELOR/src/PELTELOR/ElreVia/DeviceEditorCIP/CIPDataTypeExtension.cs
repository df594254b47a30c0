/*
 * Sorts CIPDataType values into families (unsigned, signed, bit string, floating point, string)
 * and maps each value to a language-model type class, a bit width and a type name. Every method is
 * a switch or comparison over the enum, with a fallback for values it does not list: false, cNone,
 * 0 or an empty string. The groupings are not fully parallel across methods, so a caller that
 * combines them should check how BOOL and the string types are treated in each one.
 */
namespace _3S.ElreVia.DeviceEditorCIP {

  public static class CIPDataTypeExtension {
    /// <summary>
    /// BOOL counts as an unsigned integer here, so IsUnsignedInteger(BOOL) is true, even though
    /// GetTypeClass maps it to cBool rather than to an integer class.
    /// </summary>
    public static bool IsUnsignedInteger(this CIPDataType eDataType) {
      switch (eDataType) {
        case CIPDataType.BOOL:
        case CIPDataType.USINT:
        case CIPDataType.UINT:
        case CIPDataType.UDINT:
        case CIPDataType.ULINT:
          return true;
        default:
          return false;
      }
    }

    public static bool IsSignedInteger(this CIPDataType eDataType) {
      switch (eDataType) {
        case CIPDataType.SINT:
        case CIPDataType.INT:
        case CIPDataType.DINT:
        case CIPDataType.LINT:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Bit strings belong to neither integer group. For example, BYTE returns false from both
    /// IsUnsignedInteger and IsSignedInteger, and DataType.IsSigned is false for it.
    /// </summary>
    public static bool IsBitString(this CIPDataType eDataType) {
      switch (eDataType) {
        case CIPDataType.BYTE:
        case CIPDataType.WORD:
        case CIPDataType.DWORD:
        case CIPDataType.LWORD:
          return true;
        default:
          return false;
      }
    }

    public static bool IsFloatingPoint(this CIPDataType eDataType) {
      return eDataType == CIPDataType.REAL || eDataType == CIPDataType.LREAL;
    }

    public static bool IsString(this CIPDataType eDataType) {
      return eDataType == CIPDataType.STRING || eDataType == CIPDataType.WSTRING;
    }

    /// <summary>
    /// Each listed CIP type maps one-to-one to the language-model class of the same name. Anything
    /// else yields cNone, which callers can use to detect an unmapped type.
    /// </summary>
    public static Core.LanguageModel.TypeClass GetTypeClass(this CIPDataType eDataType) {
      switch (eDataType) {
        case CIPDataType.BOOL:
          return Core.LanguageModel.TypeClass.cBool;
        case CIPDataType.USINT:
          return Core.LanguageModel.TypeClass.cUsInt;
        case CIPDataType.UINT:
          return Core.LanguageModel.TypeClass.cUInt;
        case CIPDataType.UDINT:
          return Core.LanguageModel.TypeClass.cUDInt;
        case CIPDataType.ULINT:
          return Core.LanguageModel.TypeClass.cULInt;

        case CIPDataType.SINT:
          return Core.LanguageModel.TypeClass.cSInt;
        case CIPDataType.INT:
          return Core.LanguageModel.TypeClass.cInt;
        case CIPDataType.DINT:
          return Core.LanguageModel.TypeClass.cDInt;
        case CIPDataType.LINT:
          return Core.LanguageModel.TypeClass.cLInt;

        case CIPDataType.BYTE:
          return Core.LanguageModel.TypeClass.cByte;
        case CIPDataType.WORD:
          return Core.LanguageModel.TypeClass.cWord;
        case CIPDataType.DWORD:
          return Core.LanguageModel.TypeClass.cDWord;
        case CIPDataType.LWORD:
          return Core.LanguageModel.TypeClass.cLWord;

        case CIPDataType.REAL:
          return Core.LanguageModel.TypeClass.cReal;
        case CIPDataType.LREAL:
          return Core.LanguageModel.TypeClass.cLReal;

        case CIPDataType.STRING:
          return Core.LanguageModel.TypeClass.cString;
        case CIPDataType.WSTRING:
          return Core.LanguageModel.TypeClass.cWString;
        default:
          return Core.LanguageModel.TypeClass.cNone;
      }
    }

    /// <summary>
    /// Widths are grouped by storage size, so BOOL reports 8 bits like SINT rather than 1. STRING,
    /// WSTRING and unlisted values all return 0, so summing sizes silently adds nothing for them;
    /// for example, DINT plus STRING gives 32.
    /// </summary>
    public static int GetBitSize(this CIPDataType eDataType) {
      switch (eDataType) {
        case CIPDataType.BOOL:
        case CIPDataType.SINT:
        case CIPDataType.USINT:
        case CIPDataType.BYTE:
          return 8;
        case CIPDataType.UINT:
        case CIPDataType.INT:
        case CIPDataType.WORD:
          return 16;
        case CIPDataType.DINT:
        case CIPDataType.UDINT:
        case CIPDataType.REAL:
        case CIPDataType.DWORD:
          return 32;
        case CIPDataType.LINT:
        case CIPDataType.ULINT:
        case CIPDataType.LREAL:
        case CIPDataType.LWORD:
          return 64;
        default:
          return 0;
      }
    }

    /// <summary>
    /// The returned text equals the enum member name for every listed type. An unlisted value
    /// returns an empty string rather than throwing.
    /// </summary>
    public static string ToDataTypeString(this CIPDataType eDataType) {
      switch (eDataType) {
        case CIPDataType.BOOL:
          return "BOOL";
        case CIPDataType.USINT:
          return "USINT";
        case CIPDataType.UINT:
          return "UINT";
        case CIPDataType.UDINT:
          return "UDINT";
        case CIPDataType.ULINT:
          return "ULINT";
        case CIPDataType.SINT:
          return "SINT";
        case CIPDataType.INT:
          return "INT";
        case CIPDataType.DINT:
          return "DINT";
        case CIPDataType.LINT:
          return "LINT";
        case CIPDataType.BYTE:
          return "BYTE";
        case CIPDataType.WORD:
          return "WORD";
        case CIPDataType.DWORD:
          return "DWORD";
        case CIPDataType.LWORD:
          return "LWORD";
        case CIPDataType.REAL:
          return "REAL";
        case CIPDataType.LREAL:
          return "LREAL";
        case CIPDataType.STRING:
          return "STRING";
        case CIPDataType.WSTRING:
          return "WSTRING";    
        default:
          return string.Empty;
      }
    }
  }
}
