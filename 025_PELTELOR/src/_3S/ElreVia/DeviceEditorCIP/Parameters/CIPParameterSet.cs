using System;
using System.Globalization;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.Parameters
{
    /// <summary>
    /// Typed access to the parameters of a connector: structures, numbers, strings and arrays by
    /// parameter id. A parameter that is not there gives an accessor whose Exists is false.
    /// </summary>
    public class CIPParameterSet
    {
        private readonly IParameterSet2 _paramSet;

        public CIPParameterSet(IParameterSet2 paramSet)
        {
            _paramSet = paramSet;
        }

        public StructParameter ReadStruct(long lParameterId)
        {
            return new StructParameter(Find(lParameterId));
        }

        public NumberParameter<T> ReadNumber<T>(long lParameterId)
        {
            return new NumberParameter<T>(Find(lParameterId));
        }

        public StringParameter ReadString(long lParameterId)
        {
            return new StringParameter(Find(lParameterId));
        }

        public ArrayParameter<T> ReadArray<T>(long lParameterId)
        {
            return new ArrayParameter<T>(Find(lParameterId));
        }

        /// <summary>Adds a parameter of the structured type (its members come from the type) in the section.</summary>
        public StructParameter CreateStruct(long lParameterId, string stType, string stName, IParameterSection section)
        {
            return new StructParameter(Add(lParameterId, stType, stName, section));
        }

        /// <summary>Adds an ARRAY [0..length-1] OF the base type in the section.</summary>
        public ArrayParameter<T> CreateArray<T>(long lParameterId, string stBaseType, int iLength, string stName, IParameterSection section)
        {
            return new ArrayParameter<T>(Add(lParameterId, string.Format(CultureInfo.InvariantCulture, "ARRAY [0..{0}] OF {1}", iLength - 1, stBaseType), stName, section));
        }

        public void BeginUpdate()
        {
            (_paramSet as IParameterSet5)?.BeginUpdate();
        }

        public void EndUpdate()
        {
            (_paramSet as IParameterSet5)?.EndUpdate();
        }

        private IParameter Find(long lParameterId)
        {
            return _paramSet != null && _paramSet.Contains(lParameterId) ? _paramSet.GetParameter(lParameterId) : null;
        }

        private IParameter Add(long lParameterId, string stType, string stName, IParameterSection section)
        {
            if (_paramSet == null)
            {
                return null;
            }
            IStringRef name = _paramSet.StringTable.CreateStringRef("", "", stName);
            IStringRef description = _paramSet.StringTable.CreateStringRef("", "", string.Empty);
            return _paramSet.AddParameter(lParameterId, name, description, AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, stType, section);
        }
    }

    /// <summary>A parameter read through <see cref="CIPParameterSet"/>; Parameter is null when it is not there.</summary>
    public abstract class TypedParameter
    {
        protected TypedParameter(IParameter parameter)
        {
            Parameter = parameter;
        }

        public IParameter Parameter { get; }

        public bool Exists
        {
            get { return Parameter != null; }
        }

        /// <summary>An IEC literal ("16#1F", "UINT#5", "'text'", "TRUE") as a value of the type.</summary>
        internal static T ConvertValue<T>(string stValue)
        {
            string literal = (stValue ?? string.Empty).Trim();
            if (typeof(T) == typeof(string))
            {
                return (T)(object)literal.Trim('\'', '"');
            }
            if (typeof(T) == typeof(bool))
            {
                return (T)(object)(literal.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || literal == "1");
            }
            object value;
            Core.LanguageModel.TypeClass typeClass;
            APEnvironment.LanguageModelMgr.GetConverterFromIEC().GetInteger(literal, out value, out typeClass);
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>A value as the IEC literal the parameter holds.</summary>
        internal static string ToValue(object value)
        {
            if (value is string)
            {
                return "'" + value + "'";
            }
            if (value is bool)
            {
                return (bool)value ? "TRUE" : "FALSE";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A structured parameter: its members read and written by name.</summary>
    public class StructParameter : TypedParameter
    {
        public StructParameter(IParameter parameter)
            : base(parameter)
        {
        }

        /// <summary>Writes the member; a member the structure does not have is left out.</summary>
        public void Write(string stMember, object value)
        {
            if (Exists && Parameter.HasSubElements && Parameter.SubElements.Contains(stMember))
            {
                Parameter.SubElements[stMember].Value = ToValue(value);
            }
        }

        public T ReadNumber<T>(string stMember)
        {
            return ConvertValue<T>(Parameter.SubElements[stMember].Value);
        }

        public string ReadString(string stMember)
        {
            return ConvertValue<string>(Parameter.SubElements[stMember].Value);
        }
    }

    /// <summary>A numeric parameter.</summary>
    public class NumberParameter<T> : TypedParameter
    {
        public NumberParameter(IParameter parameter)
            : base(parameter)
        {
        }

        public T NumericValue
        {
            get { return ConvertValue<T>(Parameter.Value); }
        }
    }

    /// <summary>A string parameter; its value without the quotes by conversion to string.</summary>
    public class StringParameter : TypedParameter
    {
        public StringParameter(IParameter parameter)
            : base(parameter)
        {
        }

        public static explicit operator string(StringParameter parameter)
        {
            return ConvertValue<string>(parameter.Parameter.Value);
        }
    }

    /// <summary>An array parameter; its elements from the "[a,b,...]" value.</summary>
    public class ArrayParameter<T> : TypedParameter
    {
        public ArrayParameter(IParameter parameter)
            : base(parameter)
        {
        }

        public T[] ArrayElements
        {
            get
            {
                string text = (Parameter.Value ?? string.Empty).Trim().TrimStart('[').TrimEnd(']');
                if (text.Trim().Length == 0)
                {
                    return new T[0];
                }
                return Array.ConvertAll(text.Split(','), ConvertValue<T>);
            }
        }
    }
}
