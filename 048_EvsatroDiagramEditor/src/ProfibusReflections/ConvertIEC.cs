/*
 * Converts between IEC text stored in device parameters and .NET values, using the language
 * model's scanner, parser and IEC converters. Type strings are parsed to a TypeClass so that
 * writers can pick the right formatting. The TryParse methods turn parameter text into bools,
 * numbers or unquoted strings and report failure through their return value instead of throwing.
 */
using System;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ProfibusReflections
{
    class ConvertIEC
    {
        /// <summary>
        /// Scans and parses the text as a type declaration. A parser that is not an IParser2, a
        /// null result or any exception all give TypeClass.Unknown.
        /// </summary>
        public static TypeClass GetTypeClass(string typeString)
        {
            IScanner scanner = AP.Deps.LanguageModelMgr.CreateScanner(typeString, false, false, false, false);
            IParser2 parser = AP.Deps.LanguageModelMgr.CreateParser(scanner) as IParser2;
            try
            {
                if (parser != null)
                {
                    ICompiledType result = parser.ParseTypeDeclaration();
                    if (result != null)
                    {
                        return result.Class;
                    }
                }
            }
            catch { }
            return TypeClass.Unknown;
        }

        /// <summary>
        /// Uses IConvertible.ToType with no format provider. A value that is not IConvertible, or
        /// whose conversion throws, yields false and null.
        /// </summary>
        public static bool TryConvert(object obj, Type targetType, out object objectValue)
        {
            try
            {
                IConvertible conv = obj as IConvertible;
                if (conv != null)
                {
                    objectValue = conv.ToType(targetType, null);
                    return true;
                }
                else
                {
                    objectValue = null;
                    return false;
                }
            }
            catch
            {
                objectValue = null;
                return false;
            }
        }

        public static bool TryParseBool(string iec, out bool value)
        {
            try
            {
                value = fromIEC.GetBoolean(iec);
                return true;
            }
            catch
            {
                value = false;
                return false;
            }
        }

        /// <summary>
        /// The converter reads the text as an integer literal into a boxed value, which is then
        /// converted to T. Any exception, including an overflow, gives false and default(T).
        /// </summary>
        public static bool TryParseNumeric<T>(string iec, out T numericValue)
            where T : IConvertible
        {
            try
            {
                TypeClass tc;
                object temp = null;
                fromIEC.GetInteger(iec, out temp, out tc);

                IConvertible conv = temp as IConvertible;
                if (conv != null)
                {
                    numericValue = (T)conv.ToType(typeof(T), null);
                    return true;
                }
                else
                {
                    numericValue = default(T);
                    return false;
                }
            }
            catch
            {
                numericValue = default(T);
                return false;
            }
        }

        /// <summary>
        /// Works like the two-argument form, but an OverflowException from the conversion to T sets
        /// overflow to true. This lets a caller tell an out-of-range value apart from text that is
        /// not a number.
        /// </summary>
        public static bool TryParseNumeric<T>(string iec, out T numericValue, out bool overflow)
            where T : IConvertible
        {
            try
            {
                TypeClass tc;
                object temp = null;
                fromIEC.GetInteger(iec, out temp, out tc);

                IConvertible conv = temp as IConvertible;
                if (conv != null)
                {
                    try
                    {
                        numericValue = (T)conv.ToType(typeof(T), null);
                        overflow = false;
                        return true;
                    }
                    catch (OverflowException)
                    {
                        numericValue = default(T);
                        overflow = true;
                        return false;
                    }
                }
                else
                {
                    numericValue = default(T);
                    overflow = false;
                    return false;
                }
            }
            catch
            {
                numericValue = default(T);
                overflow = false;
                return false;
            }
        }

        public static bool TryParseNumeric(string iec, Type type, out object numericValue)
        {
            try
            {
                TypeClass tc;
                object temp = null;
                fromIEC.GetInteger(iec, out temp, out tc);

                IConvertible conv = temp as IConvertible;
                if (conv != null)
                {
                    numericValue = conv.ToType(type, null);
                    return true;
                }
                else
                {
                    numericValue = null;
                    return false;
                }
            }
            catch
            {
                numericValue = null;
                return false;
            }
        }

        /// <summary>
        /// Accepts only text of at least two characters that starts and ends with a single quote,
        /// and strips those two quotes. For example, 'abc' gives abc and '' gives an empty string,
        /// while a lone quote or unquoted text gives false.
        /// </summary>
        public static bool TryParseString(string iec, out string value)
        {
            if (iec != null && iec.Length >= 2 && iec.StartsWith("'", StringComparison.Ordinal) && iec.EndsWith("'", StringComparison.Ordinal))
            {
                value = iec.Substring(1, iec.Length - 2);
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Created once when the class is initialized, so the language model manager must be
        /// available before ConvertIEC is first used. The writing converter is set to hexadecimal
        /// display.
        /// </summary>
        private static IConverterFromIEC fromIEC = AP.Deps.LanguageModelMgr.GetConverterFromIEC();
        private static IConverterToIEC toIEC = AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);

        /// <summary>
        /// Picks the formatting from the parameter's base type. Bool requires a boxed bool,
        /// single-byte strings go through the IEC converter, and every other type uses ToString
        /// with the current culture.
        /// </summary>
        internal static string Format(object propertyValue, IParameter param)
        {
            switch (ConvertIEC.GetTypeClass(param.BaseType))
            {
                case TypeClass.Bool:
                    return toIEC.GetBoolean((bool)propertyValue);
                case TypeClass.StringSingleByte:
                    return toIEC.GetSingleByteString(propertyValue.ToString());
                default:
                    return propertyValue.ToString();
            }
        }
    }
}
