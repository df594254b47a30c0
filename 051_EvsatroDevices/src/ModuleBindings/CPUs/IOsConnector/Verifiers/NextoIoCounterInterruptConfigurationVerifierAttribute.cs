namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
    using System;
    using System.Globalization;
    using System.Linq;
    using _3S.ElreVia.Core.Messages;
    using CodeBase.DeviceBinding;
    using Evsatro.Resources;

    /// <summary>
    /// This attribute is used to set an verifier for Specific Channel property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NextoIoCounterInterruptConfigurationVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NextoIoCounterInterruptConfigurationVerifierAttribute"/> class.
        /// </summary>
        /// <param name="counterInterruptIndex">Value of the counter interrupt index.</param>
        public NextoIoCounterInterruptConfigurationVerifierAttribute(int counterInterruptIndex)
        {
            this.CounterInterruptIndex = counterInterruptIndex;
        }

        /// <summary>
        /// Gets value of the counter interrupt index.
        /// </summary>
        public int CounterInterruptIndex { get; private set; }

        /// <summary>
        /// Gets the full message which will be shown when verify returns false.
        /// </summary>
        public string FullMessage { get; private set; }

        /// <summary>
        /// Gets the short message which will be shown when verify returns false.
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
        /// verify if the register is allowed.
        /// </summary>
        /// <param name="deviceBinding">Device binding of the property.</param>
        /// <returns>Return true if register attributes is allowed and false otherwise.</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // Only NX3003 fast input bindings, or types derived from them, are checked; every
            // other binding passes.
            if (typeof(NX3003IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
            {
                NX3003IoFastInputsBinding binding = (NX3003IoFastInputsBinding)deviceBinding;
                var fastInputConfig = binding.GetFastInputConfiguration(binding, this.CounterInterruptIndex);
                // The enum names are resolved only for the error message. Enum.GetName returns
                // null for a value with no defined name.
                var fastInputConfigName = Enum.GetName(typeof(FastInputConfiguration), fastInputConfig);

                var ciConfig = binding.GetCounterInterruptConfiguration(binding, this.CounterInterruptIndex);
                var ciConfigName = Enum.GetName(typeof(CounterInterruptConfiguration), ciConfig);

                // The counter interrupt setting is valid only if it is among the values allowed
                // for this index under the current fast input mode, so changing the fast input
                // mode can invalidate a setting that was valid before.
                if (binding.GetValidValuesCI(this.CounterInterruptIndex, fastInputConfig).Contains(ciConfig))
                {
                    return true;
                }

                this.ShortMessage = Strings.CounterInterruptConfigurationVerifierAttribute_ShortMessage;
                // The index is passed twice because the format string uses it in two places,
                // alongside the counter interrupt name and the fast input mode name.
                this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.CounterInterruptConfigurationVerifierAttribute_FullMessage, this.CounterInterruptIndex, ciConfigName, this.CounterInterruptIndex, fastInputConfigName);
                this.IsDeniedSave = true;
                this.Severity = Severity.Error;
                return false;
            }

            return true;
        }
    }
}
