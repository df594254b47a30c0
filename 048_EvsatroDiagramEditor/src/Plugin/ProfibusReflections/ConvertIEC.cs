/*
 * Converts between IEC text and .NET values using the language model's converters, which are
 * created once when the class is first used. Every Try method catches failures and reports them
 * through its return value, leaving the out value at its default, null or false. Numeric parsing
 * reads an integer first and then converts it to the requested type through IConvertible. Format
 * goes the other way, choosing the output form from the type class parsed out of a parameter's
 * base type.
 */
#region Using Directives

using System;

using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Reflection;
using _3S.ElreVia.Core.Objects;
using CoDeSysConstants = _3S.ElreVia.Core.Constants;
using CodeSysResources = _3S.ElreVia.Core.Resources;
using _3S.ElreVia.DeviceObject;
using System.Windows.Forms;

#endregion

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    internal class ConvertIEC
    {
        /// <summary>
        /// Shared by all calls. An exception while obtaining either converter is raised during type
        /// initialisation and makes every later use of the class fail.
        /// </summary>
        static IConverterFromIEC fromIEC = SystemInstances.LanguageModelMgr.GetConverterFromIEC();
        static IConverterToIEC toIEC = SystemInstances.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Html);

        /// <summary>
        /// Parses the string as a type declaration. An unparsable string, a parser that is not
        /// IParser2, or any parse exception yields TYP_VOID.
        /// </summary>
        public static TypeClass GetTypeClass(string typeString)
        {
            IScanner scanner = SystemInstances.LanguageModelMgr.CreateScanner(typeString, false, false, false, false);
            IParser2 parser = SystemInstances.LanguageModelMgr.CreateParser(scanner) as IParser2;
            if (parser != null)
            {
                try
                {
                    ICompiledType type = parser.ParseTypeDeclaration();
                    if (type != null)
                        return type.Class;
                }
                catch { }
            }
            return TypeClass.TYP_VOID;
        }

        /// <summary>
        /// Succeeds only for IConvertible inputs; a null object or a failed conversion returns
        /// false with a null result.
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
                objectValue = null;
                return false;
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
        /// Any failure, in parsing or in converting to T, gives false and default(T), so callers
        /// cannot tell the two apart; the overload below separates out overflow.
        /// </summary>
        public static bool TryParseNumeric<T>(string iec, out T numericValue) where T : IConvertible
        {
            TypeClass tc = default(TypeClass);
            try
            {
                object value = null;
                fromIEC.GetInteger(iec, ref value, ref tc);
                IConvertible conv = value as IConvertible;
                if (conv != null)
                {
                    numericValue = (T)conv.ToType(typeof(T), null);
                    return true;
                }
                numericValue = default(T);
                return false;
            }
            catch
            {
                numericValue = default(T);
                return false;
            }
        }

        public static bool TryParseNumeric<T>(string iec, out T numericValue, out bool overflow) where T : IConvertible
        {
            TypeClass tc = default(TypeClass);
            try
            {
                object value = null;
                fromIEC.GetInteger(iec, ref value, ref tc);
                IConvertible conv = value as IConvertible;
                if (conv != null)
                {
                    // Only the conversion is checked for overflow. A parsed value of 300 converted
                    // to byte throws OverflowException, giving false, 0 and overflow true, while a
                    // parse failure gives overflow false.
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
                numericValue = default(T);
                overflow = false;
                return false;
            }
            catch
            {
                numericValue = default(T);
                overflow = false;
                return false;
            }
        }

        /// <summary>
        /// Works like the generic form but takes the target type at run time and returns the result
        /// boxed, or null on failure.
        /// </summary>
        public static bool TryParseNumeric(string iec, Type type, out object numericValue)
        {
            TypeClass tc = default(TypeClass);
            try
            {
                object value = null;
                fromIEC.GetInteger(iec, ref value, ref tc);
                IConvertible conv = value as IConvertible;
                if (conv != null)
                {
                    numericValue = conv.ToType(type, null);
                    return true;
                }
                numericValue = null;
                return false;
            }
            catch
            {
                numericValue = null;
                return false;
            }
        }

        /// <summary>
        /// Removes one pair of single quotes with no unescaping, so 'ab' gives ab; a single lone
        /// quote is too short for this and gives false.
        /// </summary>
        public static bool TryParseString(string iec, out string value)
        {
            if (iec != null && iec.Length >= 2 &&
                iec.StartsWith("'", StringComparison.Ordinal) &&
                iec.EndsWith("'", StringComparison.Ordinal))
            {
                value = iec.Substring(1, iec.Length - 2);
                return true;
            }
            value = null;
            return false;
        }

        internal static string Format(object propertyValue, IParameter param)
        {
            // A base type that cannot be parsed gives TYP_VOID and so falls through to plain
            // ToString.
            TypeClass tclass = GetTypeClass(param.BaseType);
            switch (tclass)
            {
                case TypeClass.TYP_BOOL:
                    // The value must be a boxed bool here or the cast throws; strings go through
                    // ToString before the single-byte encoding.
                    return toIEC.GetBoolean((Boolean)propertyValue);
                case TypeClass.TYP_STRING:
                    return toIEC.GetSingleByteString(propertyValue.ToString());
                default:
                    return propertyValue.ToString();
            }
        }
    }
}
