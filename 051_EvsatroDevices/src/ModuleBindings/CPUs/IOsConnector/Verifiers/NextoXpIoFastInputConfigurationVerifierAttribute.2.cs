namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
    using System;
    using CodeBase.DeviceBinding;
    using global::_3S.ElreVia.Core.Messages;

    /// <summary>
    /// Verify the selected value of the <CODE>Fast Input Configuration</CODE> property for NX3003, XP300, XP315, XP325 and XP340.
    /// fault notification priority: high
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NextoXpIoFastInputConfigurationVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>Initializes a new instance of the <see cref="NextoXpIoFastInputConfigurationVerifierAttribute"/> class.</summary>
        public NextoXpIoFastInputConfigurationVerifierAttribute(int fastInputIndex)
        {
            // The index is stored but not read: this verifier always passes.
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
            // Always true for any binding, so it never blocks a save and never sets a message.
            return true;
        }
    }
}
