namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using CodeBase.DeviceBinding;
    using global::_3S.ElreVia.Core.Messages;
    using Evsatro.Resources;

    /// <summary>
    /// Verify the selected value of the <CODE>Counter and Interrupt Configuration</CODE> property, compared to
    /// the selected value of the <see cref="FastInputConfiguration"/> property.
    /// fault notification priority: high
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NextoXpIoCounterInterruptConfigurationVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>Initializes a new instance of the <see cref="NextoXpIoCounterInterruptConfigurationVerifierAttribute"/> class.</summary>
        public NextoXpIoCounterInterruptConfigurationVerifierAttribute(int counterInterruptIndex)
        {
            // The index selects which counter and interrupt setting is compared against its fast
            // input setting.
            this.CounterInterruptIndex = counterInterruptIndex;
        }

        /// <summary>Gets the Counter and Interrupt index {0 - 7}.</summary>
        public int CounterInterruptIndex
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
            NextoXpIoFastInputsBinding binding = null;

            // The order of these tests matters only if one binding type derives from another; the
            // first match wins.
            if (typeof(XP340IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
            {
                binding = (XP340IoFastInputsBinding)deviceBinding;
            }
            else if (typeof(XP325IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
            {
                binding = (XP325IoFastInputsBinding)deviceBinding;
            }
            else if (typeof(XP315IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
            {
                binding = (XP315IoFastInputsBinding)deviceBinding;
            }
            else if (typeof(XP300IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
            {
                binding = (XP300IoFastInputsBinding)deviceBinding;
            }

            // Only index 0 is checked; every other index, and every binding that is not one of the
            // listed fast input types, passes.
            if (binding != null && this.CounterInterruptIndex == 0)
            {
                int currentFastInputConfiguration = binding.GetFastInputConfiguration(binding, this.CounterInterruptIndex);
                int currentCounterInterruptConfiguration = binding.GetCounterInterruptConfiguration(binding, this.CounterInterruptIndex);

                // The allowed counter and interrupt values depend on the fast input mode at the
                // same index.
                if (binding.GetValidValuesCI(this.CounterInterruptIndex, currentFastInputConfiguration).Contains(currentCounterInterruptConfiguration))
                {
                    return true;
                }
                else
                {
                    this.ShortMessage = Strings.CounterInterruptConfigurationVerifierAttribute_ShortMessage;
                    // The index is passed twice because the message template refers to it in two
                    // places.
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.CounterInterruptConfigurationVerifierAttribute_FullMessage, this.CounterInterruptIndex, this.CounterInterruptIndex);
                    // Failure state is never cleared on a later success.
                    this.IsDeniedSave = true;
                    this.Severity = Severity.Error;
                    return false;
                }
            }

            return true;
        }
    }
}
