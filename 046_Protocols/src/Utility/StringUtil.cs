using System.Globalization;

namespace Utility
{
    /// <summary>String helpers of the product's plug-ins.</summary>
    internal static class StringUtil
    {
        /// <summary>Formats with the invariant culture, so names built from it read the same on any machine.</summary>
        public static string FormatStr(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
