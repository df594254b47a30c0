/*
 * Typed wrappers over device parameters. Assigning Parameter stores the element and calls the
 * subclass's Wrap, which parses the IEC text value once through ConvertIEC into a number, a bool,
 * an array or enumeration values. Callers then read the parsed value, or use the implicit
 * conversions, without parsing again. The value changes only when Parameter is assigned again.
 */
using System;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorProfibusSlave.Util
{
	/// <summary>
	/// A typed view of one parameter; setting Parameter reads its value into the typed form.
	/// </summary>
	abstract class ParamAdapter
	{
		private IDataElement _parameter;

		protected abstract void Wrap(IDataElement param);

		public bool Exists
		{
			get { return _parameter != null; }
		}

		public IDataElement Parameter
		{
			get { return _parameter; }
			set
			{
				_parameter = value;
				// Wrap runs on every assignment, including null, so the subclasses check Exists
				// before they read the element.
				Wrap(_parameter);
			}
		}
	}

	class NumberParameter<T> : ParamAdapter where T : IConvertible
	{
		private T _numericValue;

		/// <summary>Zero when the parameter is missing, empty or not a number.</summary>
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
			// A failed parse leaves zero, because TryParseNumeric resets its out value first.
			if (Exists && !string.IsNullOrEmpty(param.Value))
				ConvertIEC.TryParseNumeric<T>(param.Value, out _numericValue);
		}
	}

	class BooleanParameter : ParamAdapter
	{
		private bool _booleanValue;

		public bool BooleanValue
		{
			get { return _booleanValue; }
		}

		public static implicit operator Boolean(BooleanParameter param)
		{
			return param.BooleanValue;
		}

		protected override void Wrap(IDataElement param)
		{
			// A text that is not TRUE, FALSE, 1 or 0 gives false.
			if (Exists)
				ConvertIEC.TryParseBool(param.Value, out _booleanValue);
		}
	}

	class ArrayParameter<T> : ParamAdapter where T : IConvertible
	{
		private T[] _arrayElements;

		public T[] ArrayElements
		{
			get { return _arrayElements; }
		}

		public static implicit operator T[](ArrayParameter<T> param)
		{
			return param.ArrayElements;
		}

		/// <summary>The value is an IEC array literal such as "[1, 2, 16#FF]".</summary>
		protected override void Wrap(IDataElement param)
		{
			if (Exists)
			{
				// Splitting on brackets and commas yields the elements: "[1, 2, 16#FF]" gives "1",
				// " 2" and " 16#FF", which parse to 1, 2 and 255 because parsing trims. An element
				// that fails to parse becomes default(T), and "[]" gives an empty array.
				_arrayElements = Array.ConvertAll((param.Value ?? string.Empty).Split(new[] { '[', ',', ']' }, StringSplitOptions.RemoveEmptyEntries), part =>
				{
					T value;
					ConvertIEC.TryParseNumeric<T>(part, out value);
					return value;
				});
			}
		}
	}

	class EnumerationParameter<T> : ParamAdapter where T : IConvertible
	{
		private ExtEnumerationValue<T>[] _enums = new ExtEnumerationValue<T>[0];

		public ExtEnumerationValue<T>[] EnumValues
		{
			get { return _enums; }
		}

		protected override void Wrap(IDataElement param)
		{
			IEnumerationDataElement ed = param as IEnumerationDataElement;
			// Only enumeration elements are read; otherwise EnumValues keeps what it held, which
			// is an empty array at first.
			if (Exists && param.IsEnumeration && ed != null)
			{
				IEnumerationValue[] values = ed.EnumerationValues;
				_enums = new ExtEnumerationValue<T>[values.Length];
				for (int i = 0; i < values.Length; i++)
				{
					T x;
					// An entry whose value doesn't parse stays null, so the array still keeps one
					// slot per enumeration value.
					if (ConvertIEC.TryParseNumeric<T>(ed.GetValueForEnumeration(values[i]), out x))
						_enums[i] = new ExtEnumerationValue<T>(values[i], x);
				}
			}
		}
	}

	/// <summary>An enumeration value together with its numeric value.</summary>
	class ExtEnumerationValue<T> : IEnumerationValue
	{
		public ExtEnumerationValue(IEnumerationValue enumValue, T value)
		{
			Identifier = enumValue.Identifier;
			VisibleName = enumValue.VisibleName;
			Description = enumValue.Description;
			Value = value;
		}

		public string Description { get; private set; }

		public string Identifier { get; private set; }

		public T Value { get; private set; }

		/// <summary>
		/// The interface's Value is the parsed typed value, boxed.
		/// </summary>
		object IEnumerationValue.Value
		{
			get { return Value; }
		}

		public string VisibleName { get; private set; }
	}
}
