/*
 * Turns a customization value's text into KindOfTask values. The accepted values split from that
 * text give the valid kinds and the read-only flag, and DefaultValue and ValidadeValue answer from
 * them.
 */
using System;
using System.Linq;
using CodeBase.Customization.Serializable;
using CodeBase.Helper;
using _3S.ElreVia.TaskConfig;

namespace CodeBase.Customization
{
    /// <summary>
    /// The customized kind of a task (cyclic, freewheeling, external event...).
    /// </summary>
    public class TaskType : ITaskValue<KindOfTask>
    {
        private OemValue _value;
        private SplittedOemValues _acceptedValues;

        internal TaskType(OemValue value)
        {
            // A missing value is recorded and then replaced by an empty one, so the reads below
            // need no null checks.
            HasValue = value != null;
            _value = value ?? new OemValue();
            _acceptedValues = new SplittedOemValues(_value.Value);
        }

        public KindOfTask DefaultValue
        {
            get
            {
                // When read-only, the first accepted kind is taken and any Default text is
                // ignored.
                if (IsReadOnly)
                {
                    return ValidValues[0];
                }

                if (!string.IsNullOrEmpty(_value.Default))
                {
                    return Convert(_value.Default);
                }

                return ValidValues.Length > 0 ? ValidValues[0] : default(KindOfTask);
            }
        }

        public KindOfTask[] ValidValues
        {
            get { return _acceptedValues.Values.Select(Convert).ToArray(); }
        }

        public bool IsReadOnly
        {
            get { return _acceptedValues.IsReadOnly; }
        }

        public bool HasValue { get; private set; }

        public KindOfTask Convert(string value)
        {
            // The parse ignores case, so a text that differs from a member name only in case
            // parses to that member. An unknown name throws ArgumentException.
            return (KindOfTask)Enum.Parse(typeof(KindOfTask), value, true);
        }

        public bool ValidadeValue(string value)
        {
            // Accepts any text when no value was given or no kinds are listed. Otherwise the text
            // must parse to one of the listed kinds.
            return !HasValue || ValidValues.Length == 0 || ValidValues.Contains(Convert(value));
        }
    }
}
