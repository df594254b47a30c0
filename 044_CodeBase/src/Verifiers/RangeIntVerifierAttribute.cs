using System;
using System.Globalization;
using System.Reflection;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;

namespace CodeBase.Verifiers
{
    /// <summary>
    /// On a whole-number property of a binding (named by the property): its value lies within the
    /// minimum and the maximum, both included. A value outside is an error and is not saved.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class RangeIntVerifierAttribute : Attribute, IDeviceVerifier
    {
        public RangeIntVerifierAttribute(string propertyName, int minimum, int maximum)
        {
            PropertyName = propertyName;
            Minimum = minimum;
            Maximum = maximum;
        }

        public string PropertyName { get; }

        public int Minimum { get; }

        public int Maximum { get; }

        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            object value = deviceBinding.GetType().GetProperty(PropertyName, BindingFlags.Public | BindingFlags.Instance).GetValue(deviceBinding, null);
            long number = Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (number >= Minimum && number <= Maximum)
            {
                return true;
            }

            FullMessage = string.Format(CultureInfo.CurrentCulture, Strings.RangeIntVerifier_OutOfRange, PropertyName, Minimum, Maximum);
            ShortMessage = FullMessage;
            Severity = Severity.Error;
            IsDeniedSave = true;
            return false;
        }
    }
}
