/*
 * Gives shared, lazily created IEC literal converters from the language model and try-style
 * conversions built on them. Each ConvertTo method first has the converter parse the IEC text into
 * an object. It then narrows that object with System.Convert using invariant culture. Any
 * exception, from parsing or from a value out of range, is caught and turned into false with the
 * output set to zero. Integer targets go through GetInteger, while byte and double go through
 * GetLiteralValue.
 */
namespace Evsatro.Devices
{
    using _3S.ElreVia.Core.LanguageModel;
    using static AP;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    public static class ConvertHelper
    {
        private static IConverterFromIEC _converterFromIEC;
        private static IConverterToIEC _converterToIEC;

        public static IConverterFromIEC ConverterFromIec
        {
            get
            {
                if (_converterFromIEC == null)
                {
                    // Created on the first read and reused afterwards, so every caller shares one
                    // converter instance.
                    _converterFromIEC = Deps.LanguageModelMgr.GetConverterFromIEC();
                }

                return _converterFromIEC;
            }
        }

        public static IConverterToIEC ConverterToIec
        {
            get
            {
                if (_converterToIEC == null)
                {
                    // The options are fixed when the converter is first created, so every later
                    // caller gets this decimal-mode converter.
                    _converterToIEC = Deps.LanguageModelMgr.GetConverterToIEC(
                         fConvert: true,
                         bMessage: true,
                         eDisplayMode: DisplayMode.Decimal);
                }

                return _converterToIEC;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        public static bool ConvertToInt32(IConverterFromIEC conv, string value, out int outValue)
        {
            try
            {
                conv.GetInteger(value, out object result, out TypeClass typeclass);
                // Convert.ToInt32 returns 0 for a null object, so a null parse result gives true
                // with 0 rather than false.
                outValue = Convert.ToInt32(result, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        public static bool ConvertToUInt32(IConverterFromIEC conv, string value, out uint uiValue)
        {
            try
            {
                conv.GetInteger(value, out object result, out TypeClass typeclass);
                // A negative integer such as -1 makes Convert.ToUInt32 throw OverflowException.
                // The catch below turns that into false and 0.
                uiValue = Convert.ToUInt32(result, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                uiValue = 0;
                return false;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        public static bool ConvertToInt16(IConverterFromIEC conv, string value, out short outValue)
        {
            try
            {
                conv.GetInteger(value, out object result, out TypeClass typeclass);
                // The Int16 range is -32768 to 32767, so a literal of 40000 parses but overflows
                // here and gives false.
                outValue = Convert.ToInt16(result, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        public static bool ConvertToUInt16(IConverterFromIEC conv, string value, out ushort outValue)
        {
            try
            {
                conv.GetInteger(value, out object result, out TypeClass typeclass);
                // Negative values and values above 65535 overflow here and end in false with 0.
                outValue = Convert.ToUInt16(result, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        public static bool ConvertToByte(IConverterFromIEC conv, string value, out byte outValue)
        {
            try
            {
                // Uses GetLiteralValue instead of GetInteger, and a value such as 300 overflows
                // the 0 to 255 range and gives false.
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

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        public static bool ConvertToDouble(IConverterFromIEC conv, string value, out double outValue)
        {
            try
            {
                conv.GetLiteralValue(value, out object result, out TypeClass typeclass);
                // Any numeric result object is converted to double; a result that cannot be
                // converted throws and gives false with 0.0.
                outValue = Convert.ToDouble(result, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0d;
                return false;
            }
        }
    }
}
