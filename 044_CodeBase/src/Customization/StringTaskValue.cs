using System.Linq;
using CodeBase.Customization.Serializable;
using CodeBase.Helper;

namespace CodeBase.Customization
{
    /// <summary>
    /// Provides a wrapper for task string values.
    /// </summary>
    public class StringTaskValue : ITaskValue<string>
    {
        /// <summary>
        /// Backing customization value; replaced by an empty one when null is passed.
        /// </summary>
        private OemValue _value;
        private SplittedOemValues _acceptedValues;

        /// <summary>
        ///     Initializes a new instance of <see cref="StringTaskValue"/>.
        /// </summary>
        /// <param name="value"> Reference of a OemValue with the structure.</param>
        public StringTaskValue(OemValue value)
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
        public string DefaultValue
        {
            get 
            {
                if (IsReadOnly)
                {
                    // Read-only values return their fixed accepted value in place of the default.
                    return ValidValues[0];
                }

                // May be null or empty; no fallback to the accepted values is made.
                return _value.Default;
            }
        }

        /// <summary>
        /// Valid values.
        /// </summary>
        public string[] ValidValues
        {
            get
            {
                return _acceptedValues.Values;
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
        /// Convert a string value to string.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>Converted value.</returns>
        public string Convert(string value)
        {
            return value;
        }

        /// <summary>
        /// Validade if a string has the correct value.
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

            // An empty accepted list accepts any text; otherwise the comparison is exact and
            // case-sensitive.
            return ((ValidValues.Length == 0) || ValidValues.Contains(value));
        }
    }
}
