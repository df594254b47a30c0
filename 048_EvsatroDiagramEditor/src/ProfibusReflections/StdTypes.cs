/*
 * Builds type name strings for parameter descriptors. StdTypes adds the std: prefix to each IEC
 * base type name from BaseTypes, and the two builders compose array and string types from those
 * names.
 */
using System;
using System.Globalization;

namespace Evsatro.DiagramEditor.ProfibusReflections
{
    abstract class StdTypes
    {
        /// <summary>
        /// These are constant concatenations, so each value is fixed at compile time; for example,
        /// Bool is std:BOOL.
        /// </summary>
        public const string Array = StdTypes.PREFIX_STD + BaseTypes.Array;
        public const string Bit = StdTypes.PREFIX_STD + BaseTypes.Bit;
        public const string Bool = StdTypes.PREFIX_STD + BaseTypes.Bool;
        public const string Byte = StdTypes.PREFIX_STD + BaseTypes.Byte;
        public const string DInt = StdTypes.PREFIX_STD + BaseTypes.DInt;
        public const string DWord = StdTypes.PREFIX_STD + BaseTypes.DWord;
        public const string Int = StdTypes.PREFIX_STD + BaseTypes.Int;
        public const string Real = StdTypes.PREFIX_STD + BaseTypes.Real;
        public const string SInt = StdTypes.PREFIX_STD + BaseTypes.SInt;
        public const string String = StdTypes.PREFIX_STD + BaseTypes.String;
        public const string UDInt = StdTypes.PREFIX_STD + BaseTypes.UDInt;
        public const string UInt = StdTypes.PREFIX_STD + BaseTypes.UInt;
        public const string USInt = StdTypes.PREFIX_STD + BaseTypes.USInt;
        public const string Word = StdTypes.PREFIX_STD + BaseTypes.Word;

        private const string PREFIX_STD = "std:";

        protected StdTypes() { }

        /// <summary>
        /// The upper bound is length minus one, for example (BYTE, 2) gives std:ARRAY[0..1] OF
        /// BYTE, and length 0 gives [0..-1]. A negative length throws, reported under the name
        /// nLength.
        /// </summary>
        public static string BuildArrayType(string baseType, int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("nLength", length, "Length has to be >= 0");
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}[0..{1}] OF {2}", StdTypes.Array, length - 1, baseType);
        }

        /// <summary>
        /// The number in parentheses is length minus one, for example 10 gives std:STRING(9). A
        /// negative length throws.
        /// </summary>
        public static string BuildStringType(int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("nLength", length, "Length has to be >= 0");
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}({1})", StdTypes.String, length - 1);
        }
    }

    /// <summary>
    /// The bare IEC type names, to which StdTypes adds the prefix. BuildArrayType uses its baseType
    /// argument as given, so passing a StdTypes value puts a second prefix after OF.
    /// </summary>
    abstract class BaseTypes
    {
        public const string Array = "ARRAY";
        public const string Bit = "BIT";
        public const string Bool = "BOOL";
        public const string Byte = "BYTE";
        public const string DInt = "DINT";
        public const string DWord = "DWORD";
        public const string Int = "INT";
        public const string Real = "REAL";
        public const string SInt = "SINT";
        public const string String = "STRING";
        public const string UDInt = "UDINT";
        public const string UInt = "UINT";
        public const string USInt = "USINT";
        public const string Word = "WORD";

        protected BaseTypes() { }
    }
}
