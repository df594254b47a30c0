namespace Modbus.Client.Bindings.Verifiers
{
    using System;
    using _3S.ElreVia.Core.Messages;
    using CodeBase.DeviceBinding;
    using CodeBase.Mappings;

    /// <summary>
    /// Verify the property DisableVariableType whether is in specific condition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DisablePropertyVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Gets the text to be displayed on the description panel.
        /// </summary>
        public string FullMessage { get; private set; }

        /// <summary>
        /// Gets the text to be displayed on the property grid.
        /// </summary>
        public string ShortMessage { get; private set; }

        /// <summary>
        /// Gets the message severity level to be displayed on the description panel.
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the save of a device is done when verification fails
        /// </summary>
        public bool IsDeniedSave { get; private set; }

        /// <summary>
        /// Method to verify specific conditions.
        /// </summary>
        /// <param name="deviceBinding">DeviceBinding object containing the properties to be verified.</param>
        /// <returns>True when condition is validate otherwise return false.</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            BaseRequestBinding binding = deviceBinding as BaseRequestBinding;
            string message = string.Empty;

            // A MappingVariable is built only to validate the name. A name that is set and has no
            // error text is then checked for shape and type; an empty name is allowed.
            MappingVariable disableVariable = new MappingVariable(false, false, false, false, false, false, true, false);
            disableVariable.SetMetaObject(deviceBinding.MetaObject);
            disableVariable.VariableName = binding.DisablingVariable;

            if (string.IsNullOrEmpty(disableVariable.ErrorText) && !string.IsNullOrEmpty(binding.DisablingVariable))
            {
                // The simple-point check comes first, so a non-simple point reports only that
                // error, even if its type is also wrong.
                if (!binding.IsDisableVariableSimplePoint)
                {
                    message = Strings.DisablePropertyVerifier_ShouldBeSimplePoint;
                }
                else if (binding.DisableVariableType != "BIT" && binding.DisableVariableType != "BOOL")
                {
                    message = Strings.DisablePropertyVerifier_ShouldBeBoolean;
                }
                
                if (!string.IsNullOrEmpty(message))
                {
                    this.FullMessage = message;
                    this.ShortMessage = message;
                    this.Severity = Severity.Error;
                    this.IsDeniedSave = false;

                    return false;
                }
            }
            
            return true;
        }
    }
}
