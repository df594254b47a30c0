/*
 * Turns an enumeration data element into typed enum values, pairing each entry's identifier,
 * visible name and description with its value parsed as T. Parsing happens when a parameter is
 * assigned, and only for an existing enumeration element that implements IEnumerationDataElement.
 * Otherwise EnumValues keeps its earlier content, which is an empty array at first.
 */
using System;

using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    public class EnumerationParameter<T> : ParamAdapter where T : IConvertible
    {
        private ExtEnumerationValue<T>[] _enums;

        public EnumerationParameter()
        {
            _enums = new ExtEnumerationValue<T>[0];
        }

        public ExtEnumerationValue<T>[] EnumValues
        {
            get
            {
                return _enums;
            }
        }

        protected override void Wrap(IDataElement param)
        {
            if (Exists && param.IsEnumeration)
            {
                IEnumerationDataElement ed = param as IEnumerationDataElement;
                if (ed != null)
                {
                    IEnumerationValue[] values = ed.EnumerationValues;
                    // The array is sized to the element's entry count, so its indexes line up with
                    // EnumerationValues.
                    _enums = new ExtEnumerationValue<T>[values.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        T x;
                        if (ConvertIEC.TryParseNumeric<T>(ed.GetValueForEnumeration(values[i]), out x))
                        {
                            _enums[i] = new ExtEnumerationValue<T>(values[i], x);
                        }
                    }
                }
            }
        }
    }

    public class ExtEnumerationValue<T> : IEnumerationValue
    {
        string _description;
        string _identifier;
        T _value;
        string _visibleName;

        /// <summary>
        /// Copies the three strings at construction, so later changes to the source value's
        /// properties are not seen here.
        /// </summary>
        public ExtEnumerationValue(IEnumerationValue enumValue, T value)
        {
            _identifier = enumValue.Identifier;
            _visibleName = enumValue.VisibleName;
            _description = enumValue.Description;
            _value = value;
        }

        public string Description
        {
            get { return _description; }
        }

        public string Identifier
        {
            get { return _identifier;}
        }

        public T Value
        {
            get { return _value; }
        }

        public string VisibleName
        {
            get { return _visibleName; }
        }
    }
}
