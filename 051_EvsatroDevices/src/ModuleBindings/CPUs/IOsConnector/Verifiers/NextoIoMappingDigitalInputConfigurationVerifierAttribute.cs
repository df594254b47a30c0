/*
 * Checks the channel name given for a digital input on the five listed binding types. It reads the
 * name from a public property of the binding, whose name is passed to the constructor, and runs
 * five checks in a fixed order. The first failing check sets the short and full messages, denies
 * saving, sets Error severity and returns false. Any other binding type, or a name that passes
 * every check, returns true. The message properties are written only on a failing call.
 */
namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using CodeBase.DeviceBinding;
    using global::_3S.ElreVia.Core.Messages;
    using Evsatro.Resources;

    /// <summary>
    /// Verify if at least a value (variable) was defined for the property Digital Input Channel Name (Unique Name) to represent this configuration.
    /// fault notification priority: high
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class NextoIoMappingDigitalInputConfigurationVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>Initializes a new instance of the <see cref="NextoIoMappingDigitalInputConfigurationVerifierAttribute"/> class.</summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1614:ElementParameterDocumentationMustHaveText", Justification = "TODO: Fix and remove this when possible.")]
        public NextoIoMappingDigitalInputConfigurationVerifierAttribute(string variableName)
        {
            // Holds the name of a public instance property on the binding, not the channel name
            // itself; GetValueVariableName resolves it by reflection on each call.
            this.VariableName = variableName;
        }

        /// <summary>Gets the fault notification message shown in the settings dialog if "IsDeniedSave" is true.</summary>
        public string FullMessage
        {
            get; private set;
        }

        /// <summary>Gets the fault notification message shown in the messages window</summary>
        public string ShortMessage
        {
            get; private set;
        }

        /// <summary>Gets the severity of the notification.</summary>
        public Severity Severity
        {
            get; private set;
        }

        /// <summary>Gets a value indicating whether to save the configuration on this device.</summary>
        public bool IsDeniedSave
        {
            // Set to true on every failing branch of Verifier, always together with Error
            // severity.
            get; private set;
        }

        /// <summary>Gets the variable name.</summary>
        public string VariableName
        {
            get; private set;
        }

        /// <summary>
        /// Get the value of the variable name.
        /// </summary>
        /// <param name="deviceBinding">The device binding to be verified.</param>
        /// <returns> The value of the variable name.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public string GetValueVariableName(IDeviceBinding deviceBinding)
        {
            // If the binding's runtime type has no public instance property with this name,
            // GetProperty returns null and the GetValue call throws. A value that is not a string
            // becomes null through the as cast, and Verifier then treats it as empty.
            return deviceBinding.GetType().GetProperty(this.VariableName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).GetValue(deviceBinding, null) as string;
        }

        /// <summary>
        /// Verifies the select value of the attribute parameter <CODE>Value</CODE> #IDeviceBinding.
        /// </summary>
        /// <param name="deviceBinding">The device binding to be verified.</param>
        /// <returns>If 'true', the provision of all required data is correct.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exceptions is appropriate here.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // IsAssignableFrom is tested against the runtime type, so subclasses of these five
            // bindings are checked as well. Bindings of any other type skip every check and fall
            // through to true.
            if (typeof(NX3003IoMappingsDigitalInputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP300IoMappingsDigitalInputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP315IoMappingsDigitalInputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP325IoMappingsDigitalInputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP340IoMappingsDigitalInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
            {
                string value = this.GetValueVariableName(deviceBinding);
                // This label is passed as {0} to each message format, so the shared resource
                // strings name the input kind.
                string type = "Digital Input";
                // Null and empty both count as a missing name, which covers a null from the
                // reflection lookup in GetValueVariableName.
                if (string.IsNullOrEmpty(value))
                {
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessage, type);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessage, type);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }

                // The checks run in this order and the first match returns. A name that has both
                // whitespace and a reserved word reports only the whitespace error, because that
                // check comes first.
                if (UtilIoMapping.IsInvalidValue(value))
                {
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessageInvalidValue, type);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessageInvalidValue, type);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }

                if (UtilIoMapping.HasWhiteSpace(value))
                {
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessageWhiteSpace, type);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessageWhiteSpace, type);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }

                if (UtilIoMapping.HasSpecialCharacter(value))
                {
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessageSpecialCharacter, type);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessageSpecialCharacter, type);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }

                if (UtilIoMapping.HasReservedWords(value))
                {
                    // Wraps the label and the offending value into one string for the resource
                    // formats. For example, the label "Digital Input" with the value "IX0" gives
                    // 'Digital Input 'IX0''.
                    string message = string.Format(CultureInfo.InvariantCulture, "'{0} '{1}''", type, value);
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessageReservedWords, message);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessageReservedWords, message);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }
            }

            // Reached for binding types that are not listed and for names that pass all five
            // checks. FullMessage, ShortMessage, IsDeniedSave and Severity are not changed here.
            return true;
        }
    }
}
