using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;

namespace CodeBase.Mappings.Verifiers
{
    /// <summary>
    /// Checks the name of the IEC variable a mapping variable of the binding refers to: it must be
    /// a variable reference (identifiers joined by dots, each with optional indexes), and given
    /// unless an empty name is accepted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MappingVariableNameVerifierAttribute : Attribute, IDeviceVerifier
    {
        private static readonly Regex VariableReference = new Regex(@"^[A-Za-z_]\w*(\[[^\[\]]+\])*(\.[A-Za-z_]\w*(\[[^\[\]]+\])*)*$");

        /// <param name="mappingVariablePropertyName">The binding property that holds the mapping
        /// variable.</param>
        public MappingVariableNameVerifierAttribute(string mappingVariablePropertyName)
        {
            MappingVariablePropertyName = mappingVariablePropertyName;
        }

        public string MappingVariablePropertyName { get; }

        public bool AcceptEmptyValue { get; set; }

        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            PropertyInfo property = deviceBinding.GetType().GetProperty(MappingVariablePropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            dynamic mappingVariable = property.GetValue(deviceBinding, null);
            string name = mappingVariable == null ? null : (string)mappingVariable.VariableName;
            if (string.IsNullOrEmpty(name) ? AcceptEmptyValue : VariableReference.IsMatch(name))
            {
                return true;
            }

            ShortMessage = string.IsNullOrEmpty(name) ? Strings.MappingVariableNameVerifier_Empty : string.Format(CultureInfo.CurrentCulture, Strings.MappingVariableNameVerifier_Invalid, name);
            FullMessage = ShortMessage;
            Severity = Severity.Error;
            return false;
        }
    }

    /// <summary>
    /// Marks a property that holds the name of an IEC variable; the device data grid gives it the
    /// variable column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class VariableNameVerifierAttribute : Attribute
    {
    }
}
