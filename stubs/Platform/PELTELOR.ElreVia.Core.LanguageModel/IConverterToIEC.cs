// Stand-in for the host platform: writes values as IEC literals (the visualisation's code generation turns the
// configured values of its elements into literal text with it).
using System;
using System.Globalization;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    /// <summary>The number base a converter writes integers in.</summary>
    public enum DisplayMode
    {
        Binary,
        Decimal,
        Hexadecimal
    }

    public interface IConverterToIEC
    {
        /// <summary>The value as a literal of the type class: integers in the converter's base, booleans TRUE/FALSE, texts of a string type quoted (of another type as they are), anything else its invariant text.</summary>
        string GetLiteralText(object value, TypeClass typeClass);
    }

    /// <summary>The converter the language model manager gives: typed (TYPE#value) or plain, in the display mode's base.</summary>
    public class ConverterToIEC : IConverterToIEC
    {
        private readonly bool _bTyped;
        private readonly DisplayMode _mode;

        public ConverterToIEC(bool bTyped, DisplayMode mode)
        {
            _bTyped = bTyped;
            _mode = mode;
        }

        public string GetLiteralText(object value, TypeClass typeClass)
        {
            if (value is bool)
                return (bool)value ? "TRUE" : "FALSE";
            if (value is string)
            {
                // A text is a string literal only for a string type; for another type (an enumeration's value, a
                // number given as text) it is the literal's text itself.
                bool bWString = typeClass == TypeClass.WSTRING || typeClass == TypeClass.T_WSTRING;
                if (!bWString && typeClass != TypeClass.STRING && typeClass != TypeClass.T_STRING)
                    return (string)value;
                string quote = bWString ? "\"" : "'";
                return quote + ((string)value).Replace("$", "$$").Replace(quote, "$" + quote) + quote;
            }
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong)
                return GetInteger(value, typeClass);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private string GetInteger(object value, TypeClass typeClass)
        {
            string text;
            bool negative = value is long || value is int || value is short || value is sbyte ? Convert.ToInt64(value, CultureInfo.InvariantCulture) < 0 : false;
            ulong magnitude = negative ? (ulong)(-Convert.ToInt64(value, CultureInfo.InvariantCulture)) : Convert.ToUInt64(value, CultureInfo.InvariantCulture);
            switch (_mode)
            {
                case DisplayMode.Hexadecimal:
                    text = "16#" + magnitude.ToString("X", CultureInfo.InvariantCulture);
                    break;
                case DisplayMode.Binary:
                    text = "2#" + Convert.ToString((long)magnitude, 2);
                    break;
                default:
                    text = magnitude.ToString(CultureInfo.InvariantCulture);
                    break;
            }
            if (negative)
                text = "-" + text;
            return _bTyped && typeClass != TypeClass.Enum ? LanguageModelBuilder.IecTypeName(typeClass) + "#" + text : text;
        }
    }
}
