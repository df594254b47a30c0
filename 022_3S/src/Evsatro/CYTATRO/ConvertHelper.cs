using System;
using System.Globalization;
using _3S.ElreVia.Core.LanguageModel;

namespace Evsatro.CYTATRO
{
    /// <summary>
    /// Converts IEC literal text to .NET numbers. Every converter catches any exception and returns
    /// false with 0.
    /// </summary>
    public static class ConvertHelper
    {
        public static bool ConvertToInt32(IConverterFromIEC conv, string value, out int outValue)
        {
            try
            {
                conv.GetInteger(value, out object result, out TypeClass typeclass);
                outValue = Convert.ToInt32(result, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }

        public static bool ConvertToUInt32(IConverterFromIEC conv, string value, out uint uiValue)
        {
            try
            {
                conv.GetInteger(value, out object result, out TypeClass typeclass);
                uiValue = Convert.ToUInt32(result, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                uiValue = 0;
                return false;
            }
        }

        public static bool ConvertToUInt16(IConverterFromIEC conv, string value, out ushort outValue)
        {
            try
            {
                conv.GetInteger(value, out object result, out TypeClass typeclass);
                outValue = Convert.ToUInt16(result, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }

        public static bool ConvertToByte(IConverterFromIEC conv, string value, out byte outValue)
        {
            try
            {
                conv.GetLiteralValue(value, out object result, out TypeClass typeclass);
                outValue = Convert.ToByte(result, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }
    }
}
