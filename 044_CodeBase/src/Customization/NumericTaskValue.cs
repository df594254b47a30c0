using System;
using System.Globalization;
using System.Linq;
using CodeBase.Customization.Serializable;
using CodeBase.Helper;

namespace CodeBase.Customization
{
    /// <summary>
    /// Provides a wrapper for task numeric values.
    /// </summary>
    public class NumericTaskValue : ITaskValue<long>
    {
        /// <summary>
        /// Backing customization value; replaced by an empty one when null is passed.
        /// </summary>
        private OemValue _value;
        private SplittedOemValues _acceptedValues;

        /// <summary>
        ///     Initializes a new instance of <see cref="NumericTaskValue"/>.
        /// </summary>
        /// <param name="value"> Reference of a OemValue with the structure.</param>
        internal NumericTaskValue(OemValue value)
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
        public long DefaultValue
        {
            get
            {
                if (IsReadOnly)
                {
                    // Read-only values ignore the configured default and return the first accepted
                    // value.
                    return ValidValues[0];
                }

                if (!string.IsNullOrEmpty(_value.Default))
                {
                    return Convert(_value.Default);
                }

                // With no default, the first listed value wins, then the minimum of the first
                // range, then 0.
                if (_acceptedValues.Values.Length != 0)
                {
                    return ValidValues[0];
                } 

                return _acceptedValues.Ranges.Length != 0 ? _acceptedValues.Ranges[0].MinimumValue : 0;
            }
        }

        /// <summary>
        /// Valid values.
        /// </summary>
        public long[] ValidValues
        {
            get
            {
                // Parsed on every access; a non-numeric accepted value throws ArgumentException
                // here.
                return _acceptedValues.Values.Select(val => Convert(val)).ToArray();
            }
        }

        /// <summary>
        /// Valid ranges.
        /// </summary>
        public Range[] ValidRanges
        {
            get { return _acceptedValues.Ranges; }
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
        /// Convert a string value to integer.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>Converted value.</returns>
        public long Convert(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                // Null or empty text converts to 0, so it validates as 0 rather than failing.
                return 0;
            }
            
            // Parsed with the current culture; for example "100" gives 100, while "1.5" fails and
            // throws below.
            if (long.TryParse(value, out var result))
            {
                return result;
            }

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The value {0} isn't a numeric.", value));
        }

        /// <summary>
        /// Validade a numeric value.
        /// </summary>
        /// <param name="value">Value to validade.</param>
        /// <returns>Wether the value is valid or not.</returns>
        public bool ValidadeValue(string value)
        {
            // If there's no value to compare, the value is always valid.
            if (!HasValue)
            {
                return true;
            }
            
            try
            {
                // Convert the value to integer.
                long convertedValue = Convert(value);

                return ValidadeValue(convertedValue);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Validade a numeric value.
        /// </summary>
        /// <param name="value">Value to validade.</param>
        /// <returns>Wether the value is valid or not.</returns>
        public bool ValidadeValue(long value)
        {
            // If there's no value to compare, the value is always valid.
            if (!HasValue)
            {
                return true;
            }

            // No listed values and no ranges means any number is accepted.
            bool result = ValidValues.Length == 0 && ValidRanges.Length == 0;

            if (!result)
            {
                result = ValidValues.Contains(value);
            }

            if (!result)
            {
                // Range bounds are inclusive: with a range 10 to 20, both 10 and 20 pass.
                result = ValidRanges.Any(range => ((value >= range.MinimumValue) && (value <= range.MaximumValue)));
            }
            
            return result;
        }
    }
}
