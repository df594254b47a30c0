using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using System;
using System.Globalization;

namespace Evsatro.Devices.Configurations.Helpers
{
    /// <summary>
    /// Methods and properties for converting strings to corresponding primitive types.
    /// </summary>
    public static class ConvertHelper
    {
        private static IConverterFromIEC _converterFromIEC;
        private static IConverterToIEC _converterToIEC;

        /// <summary>
        /// Gets the converter from IEC.
        /// </summary>
        /// <value>
        /// The converter from IEC.
        /// </value>
        public static IConverterFromIEC ConverterFromIec
        {
            get
            {
                // The converter is fetched once and cached for the life of the process; the check
                // is not synchronized.
                if (_converterFromIEC == null)
                {
                    _converterFromIEC = SystemInstances.LanguageModelMgr.GetConverterFromIEC();
                }

                return _converterFromIEC;
            }
        }

        /// <summary>
        /// Gets the converter to IEC.
        /// </summary>
        /// <value>
        /// The converter to IEC.
        /// </value>
        public static IConverterToIEC ConverterToIec
        {
            get
            {
                if (_converterToIEC == null)
                {
                    // Fetched once with these fixed options; later calls reuse it even if display
                    // settings change.
                    _converterToIEC = SystemInstances.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.SystemDefault);
                }

                return _converterToIEC;
            }
        }

        /// <summary>
        /// Converts the string into int32 with converter.
        /// </summary>
        /// <param name="conv">The converter.</param>
        /// <param name="value">The value.</param>
        /// <param name="outValue">The out value.</param>
        /// <returns>true if success is otherwise false.</returns>
        public static bool ConvertToInt32(IConverterFromIEC conv, string value, out int outValue)
        {
            // Any failure, including an unparsable literal or a value out of Int32 range, is
            // swallowed and reported as false with 0 out.
            try
            {
                TypeClass cn;
                object ob;
                conv.GetInteger(value, out ob, out cn);
                outValue = Convert.ToInt32(ob, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }

        /// <summary>
        /// Converts the string into uint32 with converter.
        /// </summary>
        /// <param name="conv">The converter.</param>
        /// <param name="value">The value.</param>
        /// <param name="uiValue">The uint32 value.</param>
        /// <returns>true if success is otherwise false.</returns>
        public static bool ConvertToUInt32(IConverterFromIEC conv, string value, out uint uiValue)
        {
            try
            {
                TypeClass cn;
                object ob;
                // Negative literals fail here because Convert.ToUInt32 throws on them; the catch
                // turns that into false.
                conv.GetInteger(value, out ob, out cn);
                uiValue = Convert.ToUInt32(ob, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                uiValue = 0;
                return false;
            }
        }

        /// <summary>
        /// Convert the string into int16 with converter.
        /// </summary>
        /// <param name="conv">The converter.</param>
        /// <param name="value">The value.</param>
        /// <param name="outValue">The out value.</param>
        /// <returns>true if success is otherwise false.</returns>
        public static bool ConvertToInt16(IConverterFromIEC conv, string value, out short outValue)
        {
            try
            {
                TypeClass cn;
                object ob;
                conv.GetInteger(value, out ob, out cn);
                // A literal outside -32768..32767 throws in Convert.ToInt16 and returns false.
                outValue = Convert.ToInt16(ob, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }

        /// <summary>
        /// Converts the string into uint16 with converter.
        /// </summary>
        /// <param name="conv">The converter.</param>
        /// <param name="value">The value.</param>
        /// <param name="outValue">The out value.</param>
        /// <returns>true if success is otherwise false.</returns>
        public static bool ConvertToUInt16(IConverterFromIEC conv, string value, out ushort outValue)
        {
            try
            {
                TypeClass cn;
                object ob;
                conv.GetInteger(value, out ob, out cn);
                // A literal outside 0..65535 throws in Convert.ToUInt16 and returns false.
                outValue = Convert.ToUInt16(ob, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }

        /// <summary>
        /// Converts a value into a <see cref="Byte"/>.
        /// </summary>
        /// <param name="conv">The converter to.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="outValue">The output value.</param>
        /// <returns>true if success is otherwise false.</returns>
        public static bool ConvertToByte(IConverterFromIEC conv, string value, out byte outValue)
        {
            try
            {
                TypeClass cn;
                object ob;
                // Uses GetLiteralValue rather than GetInteger, so any literal kind the converter
                // accepts can reach Convert.ToByte; values outside 0..255 return false.
                conv.GetLiteralValue(value, out ob, out cn);

                outValue = Convert.ToByte(ob, CultureInfo.InvariantCulture);

                return true;
            }
            catch
            {
                outValue = 0;
                return false;
            }
        }

        /// <summary>
        /// Converts a value into a <see cref="Double"/>.
        /// </summary>
        /// <param name="conv">The converter to.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="outValue">The output value.</param>
        /// <returns>true if success is otherwise false.</returns>
        public static bool ConvertToDouble(IConverterFromIEC conv, string value, out double outValue)
        {
            try
            {
                TypeClass cn;
                object ob;
                // GetLiteralValue also accepts non-integer literals, so real values convert here.
                conv.GetLiteralValue(value, out ob, out cn);
                outValue = Convert.ToDouble(ob, CultureInfo.InvariantCulture);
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
