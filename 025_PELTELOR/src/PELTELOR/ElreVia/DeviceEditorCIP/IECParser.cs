/*
 * Parses integer text with the language model's IEC converter and returns the caller's fallback
 * value for empty text or on any exception.
 */
using System;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.DeviceEditorCIP
{
    public static class IECParser
    {
        public static ulong ParseULong(string stText, ulong ulFallbackValue)
        {
            ulong ulVal = ulFallbackValue;
            try
            {
                IConverterFromIEC2 converter = APEnvironment.LanguageModelMgr.GetConverterFromIEC() as IConverterFromIEC2;
                if (!string.IsNullOrEmpty(stText))
                {
                    // The type class is discarded; a negative result makes Convert.ToUInt64 throw,
                    // so ulFallbackValue is returned.
                    converter.GetInteger(stText, out object value, out TypeClass type);
                    ulVal = Convert.ToUInt64(value);
                }    
            }
            catch
            { 
            }

            return ulVal;
        }

        public static long ParseLong(string stText, long lFallbackValue)
        {
            long lVal = lFallbackValue;
            try
            {
                IConverterFromIEC2 converter = APEnvironment.LanguageModelMgr.GetConverterFromIEC() as IConverterFromIEC2;
                if (!string.IsNullOrEmpty(stText))
                {
                    // This follows the same path signed: a value above long.MaxValue makes
                    // Convert.ToInt64 throw and yields lFallbackValue.
                    converter.GetInteger(stText, out object value, out TypeClass type);
                    lVal = Convert.ToInt64(value);
                }
            }
            catch
            {
            }

            return lVal;
        }
    }
}
