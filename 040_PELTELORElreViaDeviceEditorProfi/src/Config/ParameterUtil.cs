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
            string text = (value ?? string.Empty).Trim().Replace("_", string.Empty);
            if (text.Length == 0)
                return 0;
            int hash = text.IndexOf('#');
            if (hash >= 0 && !char.IsDigit(text[0]))
            {
                text = text.Substring(hash + 1);
                hash = text.IndexOf('#');
            }
            if (hash >= 0)
                return (long)Convert.ToUInt64(text.Substring(hash + 1), int.Parse(text.Substring(0, hash), CultureInfo.InvariantCulture));
            return long.Parse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        internal static bool GetBool(string value)
        {
            string text = (value ?? string.Empty).Trim();
            return text.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || text == "1";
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
