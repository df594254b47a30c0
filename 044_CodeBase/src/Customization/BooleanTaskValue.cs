using System;
using System.Globalization;
using System.Linq;
using CodeBase.Customization.Serializable;
using CodeBase.Helper;

namespace CodeBase.Customization
{
    /// <summary>
    /// Provides a wrapper for task boolean values.
    /// </summary>
    public class BooleanTaskValue : ITaskValue<bool>
    {
        /// <summary>
        /// Backing customization value; a fresh empty one stands in when the constructor receives
        /// null.
        /// </summary>
        private OemValue _value;
        /// <summary>
        /// Accepted values split from the value string; read-only means a single fixed value.
        /// </summary>
        private SplittedOemValues _acceptedValues;

        /// <summary>
        ///     Initializes a new instance of <see cref="BooleanTaskValue"/>.
        /// </summary>
        /// <param name="value"> Reference of a OemValue with the structure.</param>
        public BooleanTaskValue(OemValue value)
        {
            if (value == null)
            {
                HasValue = false;
                value = new OemValue();
            }
            else
            {
                HasValue = true;
            }

            _value = value;
            _acceptedValues = new SplittedOemValues(_value.Value);
        }

        /// <summary>
        /// Default value.
        /// </summary>
        public bool DefaultValue
        {
            get
            {
                if (IsReadOnly)
                {
                    // A read-only value ignores any configured default and returns its single
                    // fixed value.
                    return ValidValues[0];
                }

                if (!string.IsNullOrEmpty(_value.Default))
                {
                    return Convert(_value.Default);
                }

                return (ValidValues.Length > 0) ? ValidValues[0] : false;
            }
        }

        /// <summary>
        /// Valid values.
        /// </summary>
        public bool[] ValidValues
        {
            get
            {
                // When not read-only, both true and false are accepted regardless of the listed
                // values.
                return _acceptedValues.IsReadOnly ? new bool[] { Convert(_acceptedValues.Values[0]) } : new bool[] { true, false };
            }
        }

        /// <summary>
        /// Is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _acceptedValues.IsReadOnly; }
        }

        /// <summary>
        /// Has a valid value.
        /// </summary>
        public bool HasValue { get; private set; }

        /// <summary>
        /// Convert a string value to a bool.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>Converted value.</returns>
        public bool Convert(string value)
        {
            // The argument is parsed; text that is not a boolean raises an ArgumentException.
            if (!bool.TryParse(value, out var result))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The value {0} isn't a boolean.", value));
            }

            return result;
        }

        /// <summary>
        /// Validade the value.
        /// </summary>
        /// <param name="value">Value to validade.</param>
        /// <returns>Wether the value is valid or not.</returns>
        public bool ValidadeValue(string value)
        {
            // If there's no value to compare, the value is always valid.
            if (!HasValue)
            {
                // A missing setting accepts anything, including text that is not a boolean.
                return true;
            }
            
            try
            {
                // Convert the value to boolean.
                bool convertedValue = Convert(value);

                return ValidadeValue(convertedValue);
            }
            catch (ArgumentException)
            {
                // Conversion failures report the value as invalid rather than throwing.
                return false;
            }
        }

        /// <summary>
        /// Validade the value.
        /// </summary>
        /// <param name="value">Value to validade.</param>
        /// <returns>Wether the value is valid or not.</returns>
        public bool ValidadeValue(bool value)
        {
            // If there's no value to compare, the value is always valid.
            if (!HasValue)
            {
                return true;
            }

            return ValidValues.Contains(value);
        }
    }
}
