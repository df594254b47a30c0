/*
 * Wraps a device parameter set in typed read and write helpers, and holds the type names and
 * parameter descriptors used with it. ParameterSetAdapter looks up a parameter by id and hands it
 * to an adapter such as NumberParameter or StructParameter, which exposes it as a typed value. Its
 * Write overloads turn values into IEC text through ConvertIEC and store that text in the
 * parameter's Value. StructParameter does the same for named sub-elements. ParamUtil supplies the
 * string builders, numeric parsing and an I/O byte-size sum over connector parameters.
 */
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime;
using System.Text.RegularExpressions;

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    public class ParameterSetAdapter
    {

        private IParameterSet2 pset;

        public ParameterSetAdapter(IParameterSet2 pset)
        {
            this.pset = pset;
        }

        /// <summary>
        /// Each Read method only wraps the result of GetParameter; the returned adapter is what
        /// interprets the value, so no conversion happens here.
        /// </summary>
        public ArrayParameter<T> ReadArray<T>(long paramID) where T : IConvertible
        {
            return new ArrayParameter<T> { Parameter = pset.GetParameter(paramID) };
        }

        public BooleanParameter ReadBool(long paramID)
        {
            return new BooleanParameter { Parameter = pset.GetParameter(paramID) };
        }

        public EnumerationParameter<T> ReadEnumeration<T>(long paramID) where T : IConvertible
        {
            return new EnumerationParameter<T> { Parameter = pset.GetParameter(paramID) };
        }

        public NumberParameter<T> ReadNumber<T>(long paramID) where T : IConvertible
        {
            return new NumberParameter<T> { Parameter = pset.GetParameter(paramID) };
        }

        public RangeParameter<T> ReadRange<T>(long paramID) where T : IConvertible
        {
            return new RangeParameter<T> { Parameter = pset.GetParameter(paramID) };
        }

        public StringParameter ReadString(long paramID)
        {
            return new StringParameter { Parameter = pset.GetParameter(paramID) };
        }

        public StructParameter ReadStruct(long paramID)
        {
            return new StructParameter { Parameter = pset.GetParameter(paramID) };
        }

        /// <summary>
        /// Formats a four-byte array as an array literal, e.g. {10, 0, 0, 1} becomes "[10, 0, 0,
        /// 1]", and stores it through the string overload. Any other length gives null from the
        /// helper, which that overload stores as '' on a string-typed parameter and as null
        /// otherwise.
        /// </summary>
        public void Write(long paramID, byte[] value)
        {
            var str = ParamUtil.CreateArrayStringFromIP(value);
            Write(paramID, str);
        }

        /// <summary>
        /// ConvertIEC produces the literal for the parameter's own type; an id with no parameter is
        /// ignored without any error.
        /// </summary>
        public void Write(long paramID, bool value)
        {
            var param = pset.GetParameter(paramID);
            if (param != null)
            {
                var str = ConvertIEC.Format(value, param);
                param.Value = str;
            }
        }

        public void Write(long paramID, object value)
        {
            var param = pset.GetParameter(paramID);
            if (param != null)
            {
                var str = ConvertIEC.Format(value, param);
                param.Value = str;
            }
        }

        /// <summary>
        /// Stores the text unchanged, except that string-typed parameters get it wrapped in single
        /// quotes, e.g. abc becomes 'abc'.
        /// </summary>
        public void Write(long paramID, string txt)
        {
            var param = pset.GetParameter(paramID);
            if (param != null)
            {
                if (ConvertIEC.GetTypeClass(param.BaseType) == TypeClass.String)
                {
                    param.Value = "'" + txt + "'";
                    return;
                }
                param.Value = txt;
            }
        }

    }

    public class ParamUtil
    {
        /// <summary>
        /// Returns null for a null array or for any length other than four, so callers have to
        /// handle a null result.
        /// </summary>
        public static string CreateArrayStringFromIP(byte[] ipArray)
        {
            if (ipArray != null && ipArray.Length == 4)
                return "[" + ipArray[0] + ", " + ipArray[1] + ", " + ipArray[2] + ", " + ipArray[3] + "]";
            return null;
        }

        /// <summary>
        /// Collapses whitespace runs to one space, splits on brackets and commas with empty parts
        /// dropped, and parses each part with ConvertIEC; "[1,2,3]" gives the parts "1", "2" and
        /// "3". The first part that fails to parse throws an Exception naming the whole input, so
        /// error is only reached, and set to false, on success.
        /// </summary>
        public static T[] CreateNumericArray<T>(string value, out bool error) where T : IConvertible
        {
            T[] arr = Array.ConvertAll<string, T>(
                Regex.Replace(value, @"\s+", " ").Split(new char[] { '[', ',', ']' }, StringSplitOptions.RemoveEmptyEntries),
                delegate (string part)
                {
                    bool isError;
                    T val;
                    if (!ConvertIEC.TryParseNumeric<T>(part, out val, out isError))
                    {
                        throw new Exception("Error converting array: " + value);
                    }
                    return val;
                });
            error = false;
            return arr;
        }


        /// <summary>
        /// Sums the byte sizes of a connector's I/O parameters, taking the count from this
        /// parameter's value. Id 0 selects the block starting at ModuleParams.Input.Id, 65536 the
        /// block starting at ModuleParams.Output.Id, and any other id returns 0. Ids with no
        /// parameter in the host set add nothing. For a count of 3 with bit sizes 8, 12 and 1, the
        /// result is 1 + 2 + 1 = 4.
        /// </summary>
        public static int UpdateProfibusIOParameter(IParameter parameter, IConnector conn)
        {
            int size = 0;
            int sizevalue = (int)GetNumeric(parameter.Value);

            if (parameter.Id == 0)
            {
                for (int i = 0; i < sizevalue; i++)
                {
                    var inputParameter = conn.HostParameterSet.GetParameter((long)ModuleParams.Input.Id + i);
                    if (inputParameter != null)
                    {
                        size += ByteSizeFromBitSize(inputParameter.GetBitSize());
                    }
                }
            }
            else if (parameter.Id == 65536)
            {
                for (int i = 0; i < sizevalue; i++)
                {
                    var outputParameter = conn.HostParameterSet.GetParameter((long)ModuleParams.Output.Id + i);
                    if (outputParameter != null)
                    {
                        size += ByteSizeFromBitSize(outputParameter.GetBitSize());
                    }
                }
            }

            return size;
        }

        /// <summary>
        /// Unlike CreateArrayStringFromIP, this takes any length and writes no spaces: {1, 2, 3}
        /// gives "[1,2,3]" and an empty array gives "[]".
        /// </summary>
        internal static string CreateIECArray(byte[] data)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("[");
            for (var i = 0; i < data.Length; i++)
            {
                sb.Append(data[i]);
                if (i < data.Length - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append("]");

            return sb.ToString();
        }

        /// <summary>
        /// Rounds up to whole bytes. The cast applies before the division, so 12 bits give (12 + 7)
        /// / 8 = 2 and 8 bits give 1.
        /// </summary>
        private static int ByteSizeFromBitSize(long bitSize)
        {
            return (int)(bitSize + 7) / 8;
        }

        /// <summary>
        /// Reads only the first token of the text with the language model scanner. When that token
        /// is not a number, lValue stays 0 and 0 is returned. When the scanner reports an int type,
        /// the value is cut to 32 bits before it is widened back to long.
        /// </summary>
        private static long GetNumeric(string stvalue)
        {
            Operator op = default(Operator);
            IScanner scanner;
            IToken token = null;
            ulong lValue = 0;
            bool bIntType = false;
            bool bCharType = false;
            scanner = SystemInstances.LanguageModelMgr.CreateScanner(stvalue, false, false, false, false);
            scanner.GetNext(ref token);
            if (Convert.ToInt32(token.Type, CultureInfo.InvariantCulture) == (int)TokenId.TOKEN_NUMBER)
            {
                scanner.GetInteger(token, ref lValue, ref bIntType, ref op, ref bCharType);
            }
            if (bIntType)
            {
                return (int)lValue;
            }
            else
            {
                return (long)lValue;
            }
        }
    }

    /// <summary>
    /// Minimum and Maximum stay default(T), e.g. 0 for int, unless Wrap finds an existing
    /// range-typed parameter.
    /// </summary>
    public class RangeParameter<T> : ParamAdapter where T : IConvertible
    {
        private T max;
        private T min;

        public RangeParameter()
        {
            min = default(T);
            max = default(T);
        }

        public T Maximum
        {
            get
            {
                return max;
            }
        }

        public T Minimum
        {
            get
            {
                return min;
            }
        }

        protected override void Wrap(IDataElement param)
        {
            if (Exists && Parameter.IsRangeType)
            {
                ConvertIEC.TryParseNumeric<T>(Parameter.MinValue, out min);
                ConvertIEC.TryParseNumeric<T>(Parameter.MaxValue, out max);
            }
        }
    }

    /// <summary>
    /// Descriptors of slave parameters; the shared entries reuse the objects from CommonParams and
    /// ModuleSlaveCommonParams.
    /// </summary>
    abstract class SlaveParams
    {
        protected SlaveParams() { }

        public static readonly Parameter Input = CommonParams.Input;
        public static readonly Parameter NumberOfInputs = CommonParams.NumberOfInputs;
        public static readonly Parameter NumberOfOutputs = CommonParams.NumberOfOutputs;
        public static readonly Parameter Output = CommonParams.Output;
        public static readonly Parameter SlaveDiag = new Parameter("SlaveDiag", 327936, "TSlaveDiag", "ProfiBus DP slave diagnostic information");
        public static readonly Parameter SlaveDiagAcknowledge = new Parameter("SlaveDiagAcknowledge", 327937, StdTypes.Bool, "ProfiBus DP slave diagnostic acknowledge");
        public static readonly Parameter SlavePrmData = new Parameter("SlavePrmData", 327680, "TSlavePrmData", "Configuration telegram of the ProfiBus DP slave");
        public static readonly Parameter SlavePrmSet = new Parameter("SlaveParams", 327682, "TSlavePrmSet", "Parameter set of a single ProfiBus DP slave");
        public static readonly Parameter StationAddress = new Parameter("StationAddress", 327681, StdTypes.Byte, "Station address of the slave");
        public static readonly Parameter SymbolicValues = ModuleSlaveCommonParams.SymbolicValues;
    }

    /// <summary>
    /// Components inside the SlavePrmData structure type, each paired with its own type;
    /// userPrmData takes its type from ModuleParams.ExtPrmData.
    /// </summary>
    abstract class SlavePrmDataComponents
    {
        protected SlavePrmDataComponents() { }

        public static readonly BaseParameter Group = new BaseParameter(SlaveParams.SlavePrmData.Type, "group", StdTypes.Byte);
        public static readonly BaseParameter IdentNumber = new BaseParameter(SlaveParams.SlavePrmData.Type, "identNumber", StdTypes.BuildArrayType(BaseTypes.Byte, 2));
        public static readonly BaseParameter MinTsdr = new BaseParameter(SlaveParams.SlavePrmData.Type, "minTsdr", StdTypes.Byte);
        public static readonly BaseParameter StationStatus = new BaseParameter(SlaveParams.SlavePrmData.Type, "stationStatus", StdTypes.Byte);
        public static readonly BaseParameter UserPrmData = new BaseParameter(SlaveParams.SlavePrmData.Type, "userPrmData", ModuleParams.ExtPrmData.Type);
        public static readonly BaseParameter Fact1 = new BaseParameter(SlaveParams.SlavePrmData.Type, "wdFact1", StdTypes.Byte);
        public static readonly BaseParameter Fact2 = new BaseParameter(SlaveParams.SlavePrmData.Type, "wdFact2", StdTypes.Byte);
    }

    abstract class StdTypes
    {
        protected StdTypes() { }

        public static readonly string Array = PREFIX_STD + BaseTypes.Array;
        public static readonly string Bit = PREFIX_STD + BaseTypes.Bit;
        public static readonly string Bool = PREFIX_STD + BaseTypes.Bool;
        public static readonly string Byte = PREFIX_STD + BaseTypes.Byte;
        public static readonly string DInt = PREFIX_STD + BaseTypes.DInt;
        public static readonly string DWord = PREFIX_STD + BaseTypes.DWord;
        public static readonly string Int = PREFIX_STD + BaseTypes.Int;
        public static readonly string Real = PREFIX_STD + BaseTypes.Real;
        public static readonly string SInt = PREFIX_STD + BaseTypes.SInt;
        public static readonly string String = PREFIX_STD + BaseTypes.String;
        public static readonly string UDInt = PREFIX_STD + BaseTypes.UDInt;
        public static readonly string UInt = PREFIX_STD + BaseTypes.UInt;
        public static readonly string USInt = PREFIX_STD + BaseTypes.USInt;
        public static readonly string Word = PREFIX_STD + BaseTypes.Word;

        /// <summary>
        /// As a const, this is substituted at compile time, so the static fields above can use it
        /// even though it is declared after them.
        /// </summary>
        private const string PREFIX_STD = "std:";

        /// <summary>
        /// Builds a zero-based array type name: length 4 with base type T gives Array + "[0..3] OF
        /// T". Length 0 gives an upper bound of -1, and negative lengths throw.
        /// </summary>
        public static string BuildArrayType(string baseType, int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("nLength", length, "Length has to be >= 0");
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}[0..{1}] OF {2}", Array, length - 1, baseType);
        }

        /// <summary>
        /// Writes length - 1 inside the parentheses, e.g. 10 gives String + "(9)"; negative lengths
        /// throw.
        /// </summary>
        public static string BuildStringType(int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("nLength", length, "Length has to be >= 0");
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}({1})", String, length - 1);
        }
    }

    /// <summary>
    /// Holds the text from ConvertIEC.TryParseString once Wrap runs on an existing parameter;
    /// otherwise StringValue stays null.
    /// </summary>
    public class StringParameter : ParamAdapter
    {
        private string _stringValue;
        private bool _valid;

        public string StringValue
        {
            get
            {
                return _stringValue;
            }
        }

        /// <summary>
        /// Lets the adapter be used where a string is expected; a null adapter throws instead of
        /// converting to null.
        /// </summary>
        public static implicit operator string(StringParameter param)
        {
            return param.StringValue;
        }

        protected override void Wrap(IDataElement param)
        {
            if (Exists)
            {
                _valid = ConvertIEC.TryParseString(param.Value, out _stringValue);
            }

        }
    }

    /// <summary>
    /// Reads and writes named sub-elements of a structured parameter; each Read returns a new
    /// adapter around Parameter.SubElements[component].
    /// </summary>
    public class StructParameter : ParamAdapter
    {
        public ArrayParameter<T> ReadArray<T>(string component) where T : IConvertible
        {
            return new ArrayParameter<T> { Parameter = Parameter.SubElements[component] };
        }

        public BooleanParameter ReadBool(string component)
        {
            return new BooleanParameter { Parameter = Parameter.SubElements[component] };
        }

        public NumberParameter<T> ReadNumber<T>(string component) where T : IConvertible
        {
            return new NumberParameter<T> { Parameter = Parameter.SubElements[component] };
        }

        public StringParameter ReadString(string component)
        {
            return new StringParameter { Parameter = Parameter.SubElements[component] };
        }

        public StructParameter ReadStruct(string component)
        {
            return new StructParameter { Parameter = Parameter.SubElements[component] };
        }

        /// <summary>
        /// Converts with the invariant culture, so 1.5 is stored as "1.5" whatever the UI culture
        /// is, and never adds quotes; nothing is written when the component lookup yields null.
        /// </summary>
        public void Write(string component, IConvertible conv)
        {
            var x = Parameter.SubElements[component];
            if (x != null)
            {
                var str = Convert.ToString(conv, CultureInfo.InvariantCulture);
                x.Value = str;
            }
        }

        /// <summary>
        /// Behaves like ParameterSetAdapter.Write(long, string): string-typed components get the
        /// text wrapped in single quotes.
        /// </summary>
        public void Write(string component, string txt)
        {
            var x = Parameter.SubElements[component];
            if (x != null)
            {
                if (ConvertIEC.GetTypeClass(x.BaseType) == TypeClass.String)
                {
                    x.Value = "'" + txt + "'";
                    return;
                }
                x.Value = txt;
            }
        }

        /// <summary>
        /// Caches nothing; components are read on demand through SubElements.
        /// </summary>
        protected override void Wrap(IDataElement param)
        {

        }
    }
}
