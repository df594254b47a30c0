/*
 * Validates an IP address string on a device binding, through an attribute whose constructor names
 * the property to read. A failure records an error that blocks saving; on success the message
 * properties are left as they were.
 */
namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    using _3S.ElreVia.Core.Messages;
    using CodeBase.Helper;
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using CodeBase.DeviceBinding;
    using DeviceBinding.Verifiers;
    
    /// <summary>
    /// Checks the string property named in the constructor, which is read by reflection. The value
    /// must match the four-group digit pattern, with spaces or tabs allowed around it, and
    /// NetworkHelper.GetIPAddress must also accept it, unless it is empty and AcceptEmptyValue is set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IPAddressVerifierAttribute : Attribute, ILegacyDeviceVerifier, IDeviceMessage
    {
        private static readonly Regex IpAddressRegex = new Regex(@"^[ \t]*(\d{1,3}.){3}\d{1,3}[ \t]*$", RegexOptions.Compiled);
        
        public IPAddressVerifierAttribute(string ipAddressPropertyName)
        {
            this.IPAddressPropertyName = ipAddressPropertyName;
        }

        /// <summary>
        /// When true, a null or empty value passes without running the pattern or the network
        /// helper.
        /// </summary>
        public bool AcceptEmptyValue { get; set; }

        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public string IPAddressPropertyName { get; private set; }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exceptions is appropriate here.")]
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // The property is looked up as a public instance property of the binding's runtime
            // type, so the attribute fits any binding that exposes the named property. A value
            // that is not a string becomes null.
            var value = deviceBinding.GetType().GetProperty(this.IPAddressPropertyName, BindingFlags.Public | BindingFlags.Instance)
                .GetValue(deviceBinding, null) as string;

            if (this.AcceptEmptyValue && string.IsNullOrEmpty(value))
            {
                return true;
            }

            if (IpAddressRegex.IsMatch(value) && NetworkHelper.GetIPAddress(value) != null)
            {
                return true;
            }

            // The same fixed text is used for both messages; the format call has no arguments.
            this.FullMessage = string.Format(CultureInfo.InvariantCulture, CodeBase.Strings.EthernetHelper_InvalidIpOnField_ShortMessage);
            this.ShortMessage = this.FullMessage;
            this.Severity = Severity.Error;
            this.IsDeniedSave = true;

            return false;
        }
    }
}
