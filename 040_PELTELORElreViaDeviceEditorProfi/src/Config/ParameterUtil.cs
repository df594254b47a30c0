using System;
using System.Globalization;
using System.Linq;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>Reads the IEC literals parameter values are stored as.</summary>
    static class ParameterUtil
    {
        /// <summary>
        /// The number of a literal with an optional type prefix and base ("UINT#5", "16#FF"); 0 for
        /// an empty value.
        /// </summary>
        internal static long GetNumeric(string value)
        {
            string literal = (value ?? string.Empty).Trim().Replace("_", string.Empty);
            if (literal.Length == 0)
                return 0;
            int hash = literal.IndexOf('#');
            if (hash >= 0 && !char.IsDigit(literal[0]))
            {
                literal = literal.Substring(hash + 1);
                hash = literal.IndexOf('#');
            }
            if (hash >= 0)
                return (long)Convert.ToUInt64(literal.Substring(hash + 1), int.Parse(literal.Substring(0, hash), CultureInfo.InvariantCulture));
            return long.Parse(literal, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        internal static bool GetBool(string value)
        {
            string literal = (value ?? string.Empty).Trim();
            return literal.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || literal == "1";
        }

        /// <summary>The bytes of an array literal such as "[1, 2, 16#FF]"; an empty array for no value.</summary>
        internal static byte[] GetByteArray(string value)
        {
            return (value ?? string.Empty).Split(new[] { '[', ',', ']' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => p.Trim().Length > 0).Select(p => (byte)GetNumeric(p)).ToArray();
        }

        internal static string FormatByteArray(byte[] bytes)
        {
            return "[" + string.Join(", ", bytes.Select(b => b.ToString(CultureInfo.InvariantCulture))) + "]";
        }
    }
}
