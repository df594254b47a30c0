/*
 * Wraps device data elements in typed read-only views. Setting ParamAdapter.Parameter calls the
 * subclass's Wrap, which decodes the element's IEC text once into a bool, number, string, array,
 * enumeration list or range and keeps the result; a null element leaves the defaults in place.
 * ParameterSetAdapter and StructParameter create these views with object initializers, and
 * StructParameter also writes values back into sub-elements.
 */
using System;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.LanguageModel;
using System.Globalization;

namespace Evsatro.DiagramEditor.ProfibusReflections
{
    /// <summary>
    /// Decodes an IEC array literal such as [1, 2, 3] into T elements when Parameter is set. An
    /// element that fails to parse makes CreateNumericArray throw, and that exception propagates
    /// out of the Parameter setter.
    /// </summary>
    public class ArrayParameter<T> : ParamAdapter
        where T : IConvertible
    {
        T[] _arrayElements;
        bool _valid;

        public T[] ArrayElements
        {
            get { return _arrayElements; }
        }

        /// <summary>
        /// Gives null when no element was wrapped, because the array is filled only for an existing
        /// parameter.
        /// </summary>
        public static implicit operator T[](ArrayParameter<T> param)
        {
            return param.ArrayElements;
        }

        protected override void Wrap(IDataElement param)
        {
            if (Exists)
            {
                _arrayElements = ParamUtil.CreateNumericArray<T>(param.Value, out _valid);
            }
        }
    }

    public class BooleanParameter : ParamAdapter
    {
        bool _booleanValue;
        bool valid;

        public bool BooleanValue
        {
            get { return _booleanValue; }
        }

        public static implicit operator bool(BooleanParameter param)
        {
            return param.BooleanValue;
        }

        /// <summary>
        /// The parse result goes into the valid flag, and on failure the value is false.
        /// </summary>
        protected override void Wrap(IDataElement param)
        {
            if (Exists)
            {
                valid = ConvertIEC.TryParseBool(param.Value, out _booleanValue);

            }
        }
    }

    public class EnumerationParameter<T> : ParamAdapter
        where T : IConvertible
    {
        ExtEnumerationValue<T>[] _enums;

        /// <summary>
        /// Starts with an empty array, so EnumValues is never null, even for a missing or
        /// non-enumeration element.
        /// </summary>
        public EnumerationParameter() : base() { _enums = new ExtEnumerationValue<T>[0]; }

        public ExtEnumerationValue<T>[] EnumValues { get { return _enums; } }

        /// <summary>
        /// Builds one entry per enumeration value by parsing each value's IEC text as T. An entry
        /// whose text does not parse stays null, so EnumValues may hold nulls at those positions.
        /// </summary>
        protected override void Wrap(IDataElement param)
        {
            if (Exists)
            {
                if (param.IsEnumeration)
                {
                    IEnumerationDataElement enumElement = param as IEnumerationDataElement;
                    if (enumElement != null)
                    {
                        IEnumerationValue[] origValues = enumElement.EnumerationValues;
                        _enums = new ExtEnumerationValue<T>[origValues.Length];

                        for (int i = 0; i < origValues.Length; ++i)
                        {
                            T value;
                            if (ConvertIEC.TryParseNumeric<T>(enumElement.GetValueForEnumeration(origValues[i]), out value))
                            {
                                _enums[i] = new ExtEnumerationValue<T>(origValues[i], value);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copies the identifier, visible name and description from the source value and pairs them
    /// with a value already converted to T. The interface's Value property returns that value
    /// boxed.
    /// </summary>
    public class ExtEnumerationValue<T> : IEnumerationValue
    {
        string _description;
        string _identifier;
        T _value;
        string _visibleName;

        public ExtEnumerationValue(IEnumerationValue enumValue, T value)
        {
            _identifier = enumValue.Identifier;
            _visibleName = enumValue.VisibleName;
            _description = enumValue.Description;
            _value = value;
        }

        public string Description { get { return _description; } }

        public string Identifier { get { return _identifier; } }

        public T Value { get { return _value; } }

        object IEnumerationValue.Value { get { return _value; } }

        public string VisibleName { get { return _visibleName; } }
    }

    public class NumberParameter<T> : ParamAdapter
        where T : IConvertible
    {
        T _numericValue;
        bool valid;
        public T NumericValue
        {
            get { return _numericValue; }
        }

        public static implicit operator T(NumberParameter<T> param)
        {
            return param.NumericValue;
        }

        protected override void Wrap(IDataElement param)
        {
            if (Exists)
            {
                // An empty or null value counts as valid and gives default(T), for example 0 for
                // int, without calling the parser.
                if (!string.IsNullOrEmpty(param.Value))
                {
                    valid = ConvertIEC.TryParseNumeric<T>(param.Value, out _numericValue);
                }
                else
                {
                    _numericValue = default(T);
                    valid = true;
                }
            }
        }
    }

    public abstract class ParamAdapter
    {
        IDataElement _parameter;

        protected abstract void Wrap(IDataElement param);

        public ParamAdapter() { }
        /// <summary>
        /// This constructor calls the overridden Wrap before the derived constructor body runs. The
        /// views here are filled through the parameterless constructor and the Parameter setter
        /// instead.
        /// </summary>
        public ParamAdapter(IDataElement param) { Parameter = param; }

        public bool Exists { get { return Parameter != null; } }

        public IDataElement Parameter
        {
            get { return _parameter; }
            // Each assignment decodes again, so a new element replaces the earlier decoded value.
            // Assigning null leaves the earlier fields unchanged.
            set
            {
                _parameter = value;
                Wrap(_parameter);
            }
        }

        public string Value
        {
            get
            {
                if (Exists) return Parameter.Value;
                else return null;
            }
        }
    }

    public class RangeParameter<T> : ParamAdapter
        where T : IConvertible
    {
        T min;
        T max;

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

        /// <summary>
        /// Reads MinValue and MaxValue only for range types. A bound that fails to parse is set to
        /// default(T) by TryParseNumeric, which is the same result as for a non-range element.
        /// </summary>
        protected override void Wrap(IDataElement param)
        {
            if (Exists)
            {
                if (Parameter.IsRangeType)
                {
                    ConvertIEC.TryParseNumeric<T>(Parameter.MinValue, out min);
                    ConvertIEC.TryParseNumeric<T>(Parameter.MaxValue, out max);
                }
            }
        }
    }

    public class StructParameter : ParamAdapter
    {
        /// <summary>
        /// Each Read method looks up the named sub-element of the wrapped structure, so Parameter
        /// must be set and non-null before it is called.
        /// </summary>
        public ArrayParameter<T> ReadArray<T>(string component)
            where T : IConvertible
        {
            return new ArrayParameter<T>() { Parameter = Parameter.SubElements[component] };
        }

        public BooleanParameter ReadBool(string component)
        {
            return new BooleanParameter() { Parameter = Parameter.SubElements[component] };
        }

        public NumberParameter<T> ReadNumber<T>(string component)
            where T : IConvertible
        {
            return new NumberParameter<T>() { Parameter = Parameter.SubElements[component] };
        }

        public StringParameter ReadString(string component)
        {
            return new StringParameter() { Parameter = Parameter.SubElements[component] };
        }

        public StructParameter ReadStruct(string component)
        {
            return new StructParameter() { Parameter = Parameter.SubElements[component] };
        }

        /// <summary>
        /// Formats with the invariant culture, so for example 3.5 is written as 3.5 in any locale.
        /// A null sub-element is skipped.
        /// </summary>
        public void Write(string component, IConvertible conv)
        {
            var param = Parameter.SubElements[component];
            if (param != null)
            {
                string iec = Convert.ToString(conv, CultureInfo.InvariantCulture);
                param.Value = iec;
            }
        }

        /// <summary>
        /// Single-byte string components get txt wrapped in single quotes exactly as given, while
        /// other types receive txt unchanged.
        /// </summary>
        public void Write(string component, string txt)
        {
            var param = Parameter.SubElements[component];
            if (param != null)
            {
                if (ConvertIEC.GetTypeClass(param.BaseType) == TypeClass.StringSingleByte)
                {
                    param.Value = "'" + txt + "'";
                }
                else
                {
                    param.Value = txt;
                }
            }
        }

        /// <summary>
        /// Nothing is decoded here, because a structure is read through its components.
        /// </summary>
        protected override void Wrap(IDataElement param)
        {
        }
    }

    public class StringParameter : ParamAdapter
    {
        string _stringValue;
        bool _valid;

        public string StringValue
        {
            get { return _stringValue; }
        }

        public static implicit operator string(StringParameter param)
        {
            return param.StringValue;
        }

        /// <summary>
        /// Keeps the text between the surrounding quotes, and unquoted text leaves StringValue
        /// null.
        /// </summary>
        protected override void Wrap(IDataElement param)
        {
            if (Exists)
            {
                _valid = ConvertIEC.TryParseString(param.Value, out _stringValue);
            }
        }
    }
}
