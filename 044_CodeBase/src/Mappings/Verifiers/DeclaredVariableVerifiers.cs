/*
 * Device verifier attributes that pass when a mapping variable property reports no error text.
 * Both look up the named property by reflection through DeclaredVariable. On every call, pass or
 * fail, they copy the text into both messages and set Error severity. The diagnostics attribute
 * also records the row position for its message.
 */
using System;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;

namespace CodeBase.Mappings.Verifiers
{
    /// <summary>
    /// On a mapping's quality variable: a named variable is declared in the project.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class QualityVerifierAttribute : Attribute, IDeviceVerifier
    {
        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // The property name is fixed, so the binding class must expose MappingQualityVariable.
            // Without it the text is null and the check passes.
            string errorText = DeclaredVariable.ErrorText(deviceBinding, "MappingQualityVariable");
            ShortMessage = FullMessage = errorText;
            Severity = Severity.Error;
            // A null or empty text counts as declared.
            return string.IsNullOrEmpty(errorText);
        }
    }

    /// <summary>
    /// On a request's diagnostic variable: a named variable is declared in the project; the
    /// message points at the request's diagnostic column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class DiagnosticsVerifierAttribute : Attribute, IDeviceVerifier, IPositionable
    {
        public DiagnosticsVerifierAttribute(long firstParameterId, short columnOffset)
        {
            FirstParameterId = firstParameterId;
            PositionOffset = columnOffset;
        }

        public long FirstParameterId { get; }

        public long Position { get; private set; }

        public short PositionOffset { get; }

        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            string errorText = DeclaredVariable.ErrorText(deviceBinding, "DiagnosticMappingVariable");
            ShortMessage = FullMessage = errorText;
            Severity = Severity.Error;
            // This is the row of the entry: first parameter id 1000 and index 4 give 1004. A
            // binding without an index uses the first id.
            Position = FirstParameterId + ((deviceBinding as IDeviceIndexed)?.Index ?? 0);
            return string.IsNullOrEmpty(errorText);
        }
    }

    internal static class DeclaredVariable
    {
        public static string ErrorText(IDeviceBinding deviceBinding, string mappingVariableProperty)
        {
            // Both public and non-public instance properties are searched. A missing property, or
            // a value that is not a MappingVariable, yields null.
            PropertyInfo property = deviceBinding.GetType().GetProperty(mappingVariableProperty, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return (property?.GetValue(deviceBinding, null) as MappingVariable)?.ErrorText;
        }
    }
}
