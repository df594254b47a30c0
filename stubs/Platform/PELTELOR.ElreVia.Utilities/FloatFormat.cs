// Stand-in for the host platform: writes a floating point number as an IEC REAL literal.
using System.Globalization;

namespace PELTELOR.ElreVia.Utilities
{
    public static class FloatFormat
    {
        /// <summary>The shortest form that reads back to the same value, with a point, culture-free.</summary>
        public static string Free(double d)
        {
            string st = d.ToString("R", CultureInfo.InvariantCulture);
            int iExp = st.IndexOfAny(new[] { 'E', 'e' });
            string stMantissa = iExp < 0 ? st : st.Substring(0, iExp);
            if (stMantissa.IndexOf('.') < 0 && !double.IsNaN(d) && !double.IsInfinity(d))
            {
                st = stMantissa + ".0" + (iExp < 0 ? string.Empty : st.Substring(iExp));
            }
            return st;
        }
    }
}
