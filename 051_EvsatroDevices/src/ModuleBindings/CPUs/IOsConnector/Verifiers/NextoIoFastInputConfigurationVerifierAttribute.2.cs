namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
    using System;
    using System.Globalization;
    using System.Linq;
    using CodeBase.DeviceBinding;
    using global::_3S.ElreVia.Core.Messages;
    using Evsatro.Resources;

    /// <summary>
    /// Verify the selected value of the <CODE>Fast Input Configuration</CODE> property for NX3003.
    /// fault notification priority: high
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NextoIoFastInputConfigurationVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>Initializes a new instance of the <see cref="NextoIoFastInputConfigurationVerifierAttribute"/> class.</summary>
        public NextoIoFastInputConfigurationVerifierAttribute(int fastInputIndex)
        {
            // Index 0 is never checked against another input; see the branch below.
            this.FastInputIndex = fastInputIndex;
        }

        /// <summary>Gets the fast input index {0 - 15}.</summary>
        public int FastInputIndex
        {
            get; private set;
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

        /// <summary>
        /// Verifies the select value of the attribute parameter <CODE>Value</CODE> #IDeviceBinding.
        /// </summary>
        /// <param name="deviceBinding">The device binding to be verified.</param>
        /// <returns>If 'true', the provision of all required data is correct.</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // Only NX3003 fast input bindings, or types derived from them, are checked.
            if (typeof(NX3003IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
            {
                NX3003IoFastInputsBinding binding = (NX3003IoFastInputsBinding)deviceBinding;

                int currentFastInputConfiguration = binding.GetFastInputConfiguration(binding, this.FastInputIndex);
                // Yields null if the value is not a defined FastInputConfiguration member; the
                // name is used only in the message.
                string currentFastInputConfigurationName = Enum.GetName(typeof(FastInputConfiguration), currentFastInputConfiguration);

                if (this.FastInputIndex > 0)
                {
                    int previousIndex = this.FastInputIndex - 1;
                    // Inputs 1 and 2 are both compared with input 0 instead of with the input just
                    // before them. Example: index 2 uses 0, while index 3 uses 2.
                    if (this.FastInputIndex == 1 || this.FastInputIndex == 2)
                    {
                        previousIndex = 0;
                    }

                    int previousFastInputConfiguration = binding.GetFastInputConfiguration(binding, previousIndex);
                    string previousFastInputConfigurationName = Enum.GetName(typeof(FastInputConfiguration), previousFastInputConfiguration);
                    // The modes allowed at this index depend on the mode chosen at the reference
                    // input.
                    if (binding.GetValidValues(this.FastInputIndex, previousFastInputConfiguration).Contains(currentFastInputConfiguration))
                    {
                        return true;
                    }
                    else
                    {
                        this.ShortMessage = Strings.FastInputConfigurationVerifierAttribute_ShortMessage;
                        // The message names both the current and the reference input with their
                        // modes.
                        this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.FastInputConfigurationVerifierAttribute_FullMessage, this.FastInputIndex, currentFastInputConfigurationName, previousIndex, previousFastInputConfigurationName);
                        // Failure state is never cleared on a later success.
                        this.IsDeniedSave = true;
                        this.Severity = Severity.Error;
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
