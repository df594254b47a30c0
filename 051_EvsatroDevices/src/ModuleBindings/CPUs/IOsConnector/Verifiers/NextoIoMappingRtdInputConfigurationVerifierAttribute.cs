namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Reflection;
    using _3S.ElreVia.Core.Messages;
    using CodeBase.DeviceBinding;
    using Evsatro.Resources;

    /// <summary>
    /// This attribute is used to set an verifier for Specific Channel property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    [SuppressMessage(
        "StyleCop.CSharp.DocumentationRules",
        "SA1600:ElementsMustBeDocumented",
        Justification = "TODO: Fix and remove this when possible.")]
    public sealed class NextoIoMappingRtdInputConfigurationVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NextoIoMappingRtdInputConfigurationVerifierAttribute"/> class.
        /// </summary>
        /// <param name="variableName"> variable name.</param>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1614:ElementParameterDocumentationMustHaveText",
            Justification = "TODO: Fix and remove this when possible.")]
        public NextoIoMappingRtdInputConfigurationVerifierAttribute(string variableName)
        {
            // This holds the name of a public instance property on the binding, not the variable
            // name itself; it is read back through reflection when verifying.
            this.VariableName = variableName;
        }

        /// <summary>
        /// Gets the full message for show when verify returns false.
        /// </summary>
        public string FullMessage { get; private set; }

        /// <summary>
        /// Gets the shor message for show when verify returns false.
        /// </summary>
        public string ShortMessage { get; private set; }

        /// <summary>
        /// Gets the severity object. This represents the severity when verify returns false.
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Gets a value indicating whether gets the flag that indicates the denied save when verify returns false.
        /// </summary>
        public bool IsDeniedSave { get; private set; }

        /// <summary>
        /// Gets the name of the variables.
        /// </summary>
        public string VariableName { get; private set; }

        /// <summary>
        /// Gets the value of the variable name.
        /// </summary>
        /// <param name="deviceBinding">the device binding.</param>
        /// <returns>the value of the variable name.</returns>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        public string GetValueVariableName(IDeviceBinding deviceBinding)
        {
            // The property is looked up by name on the runtime type. If no public instance
            // property has that name, GetProperty returns null and the GetValue call throws. A
            // value that is not a string comes back as null.
            return deviceBinding.GetType().GetProperty(this.VariableName, BindingFlags.Instance | BindingFlags.Public).GetValue(deviceBinding, null) as string;
        }

        /// <summary>
        /// verifies the variable name.
        /// </summary>
        /// <param name="deviceBinding">the device binding.</param>
        /// <returns>return the result of variable verification.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exceptions is appropriate here.")]
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1116:SplitParametersMustStartOnLineAfterDeclaration",
            Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1126:PrefixCallsCorrectly",
            Justification = "TODO: Fix and remove this when possible")]
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // Only the XP315, XP325 and XP340 RTD input bindings, or types derived from them, are
            // checked; any other binding passes unverified.
            if (typeof(XP315IoMappingsRtdInputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP325IoMappingsRtdInputsBinding).IsAssignableFrom(deviceBinding.GetType()) ||
                typeof(XP340IoMappingsRtdInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
            {
                string variableName = this.GetValueVariableName(deviceBinding);
                // This label is inserted into every message so the shared resource strings can
                // name the RTD input kind.
                string naturezaModulo = "RTD Input";

                // Checks run in a fixed order and stop at the first failure, so only one message
                // is reported per verification. The empty check must come before the parser and
                // regex checks.
                if (string.IsNullOrEmpty(variableName))
                {
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessage, naturezaModulo);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessage, naturezaModulo);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }
                else if (UtilIoMapping.IsInvalidValue(variableName))
                {
                    // IsInvalidValue
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessageInvalidValue, naturezaModulo);
                    // The parser check runs before the whitespace and character checks, so a name
                    // such as "a b" may be reported as invalid rather than as containing
                    // whitespace.
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessageInvalidValue, naturezaModulo);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }
                else if (UtilIoMapping.HasWhiteSpace(variableName))
                {
                    // Every failure blocks saving with error severity. The message properties keep
                    // their last values and are not cleared on success.
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessageWhiteSpace, naturezaModulo);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessageWhiteSpace, naturezaModulo);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }
                else if (UtilIoMapping.HasSpecialCharacter(variableName))
                {
                    // A name with a leading digit or a hyphen already fails the parser check, so
                    // by this point mostly non-ASCII or other symbol characters remain.
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessageSpecialCharacter, naturezaModulo);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessageSpecialCharacter, naturezaModulo);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }
                else if (UtilIoMapping.HasReservedWords(variableName))
                {
                    // Need to add single quote char at the begins of ModuleType in order to identify the exact text in Text.resx.
                    string variableTypeText = string.Format(CultureInfo.InvariantCulture, "'{0} '{1}''", naturezaModulo, variableName);

                    // Reserved names pass every earlier check, so this is the only branch that
                    // catches them. With "FastInputs" the text passed in is "'RTD Input
                    // 'FastInputs''".
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_ShortMessageReservedWords, variableTypeText);
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MappingIntegratedIoConfigurationVerifierAttribute_FullMessageReservedWords, variableTypeText);
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }
            }

            // Reached both when every check passes and when the binding is not one of the listed
            // types.
            return true;
        }
    }
}
