using System;
using System.Globalization;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Converts the value text of a byte-array parameter (an IEC array literal such as
    /// "[16#00, 16#1A, 43]") to its bytes and back.
    /// </summary>
    internal static class PrmDataUtil
    {
        /// <summary>The first <paramref name="length"/> bytes of the literal; missing ones are 0.</summary>
        public static byte[] ConvertStringToArray(string value, int length)
        {
            byte[] result = new byte[length];
            string[] items = value.Trim().TrimStart('[').TrimEnd(']').Split(',');
            for (int i = 0; i < items.Length && i < length; i++)
            {
                string item = items[i].Trim();
                if (item.StartsWith("16#", StringComparison.Ordinal))
                    result[i] = byte.Parse(item.Substring(3).Replace("_", ""), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                else if (item.Length > 0)
                    result[i] = byte.Parse(item, CultureInfo.InvariantCulture);
            }
            return result;
        }

        public static string ConvertArrayToString(byte[] data)
        {
            string[] items = new string[data.Length];
            for (int i = 0; i < data.Length; i++)
                items[i] = "16#" + data[i].ToString("X2", CultureInfo.InvariantCulture);
            return "[" + string.Join(", ", items) + "]";
        }
    }
}
