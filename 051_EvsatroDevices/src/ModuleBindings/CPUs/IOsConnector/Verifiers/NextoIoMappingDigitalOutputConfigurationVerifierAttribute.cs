namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using CodeBase.DeviceBinding;
    using global::_3S.ElreVia.Core.Messages;
    using Evsatro.Resources;

    /// <summary>
    /// Verify if at least a value (variable) was defined for the property Digital Output Channel Name (Unique Name) to represent this configuration.
    /// fault notification priority: high
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class NextoIoMappingDigitalOutputConfigurationVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>Initializes a new instance of the <see cref="NextoIoMappingDigitalOutputConfigurationVerifierAttribute"/> class.</summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1614:ElementParameterDocumentationMustHaveText", Justification = "TODO: Fix and remove this when possible.")]
        public NextoIoMappingDigitalOutputConfigurationVerifierAttribute(string variableName)
        {
            // The name is looked up by reflection on the binding's runtime type, so it must match
            // a public instance property there.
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
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public string GetValueVariableName(IDeviceBinding deviceBinding)
        {
            // Throws if no public instance property has this name; a property that is not a string
            // yields null, which is reported as an empty name.
            return deviceBinding.GetType().GetProperty(this.VariableName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).GetValue(deviceBinding, null) as string;
        }

        /// <summary>
        /// Verifies the select value of the attribute parameter <CODE>Value</CODE> #IDeviceBinding.
        /// </summary>
        /// <param name="deviceBinding">The device binding to be verified.</param>
        /// <returns>If 'true', the provision of all required data is correct.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exceptions is appropriate here.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // Only the listed digital output bindings, or types derived from them, are checked;
            // any other binding passes unchanged.
            if (typeof(NX3003IoMappingsDigitalOutputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP300IoMappingsDigitalOutputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP315IoMappingsDigitalOutputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP325IoMappingsDigitalOutputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP340IoMappingsDigitalOutputsBinding).IsAssignableFrom(deviceBinding.GetType()))
            {
                string value = this.GetValueVariableName(deviceBinding);
                string type = "Digital Output";
                // Checks stop at the first failure, so the empty-name message wins over every
                // later rule.
                if (string.IsNullOrEmpty(value))
                {
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessage, type);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessage, type);
                    // Failure state is never cleared on success and keeps the last failure's
                    // values.
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }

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
                    // Example: type "Digital Output" and value "Y" give 'Digital Output 'Y'',
                    // which names the word in both messages.
                    string message = string.Format(CultureInfo.InvariantCulture, "'{0} '{1}''", type, value);
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessageReservedWords, message);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessageReservedWords, message);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }
            }

            return true;
        }
    }
}
