using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.Enuns;
using CodeBase.Helper;
using _3S.ElreVia.Core.Messages;

namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// Class that will validate the string in field to see if it are a valid IP Address
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IPAddressVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// IP Address Regex
        /// </summary>
        private static readonly Regex IpAddressRegex = new Regex(@"^[ \t]*(\d{1,3}.){3}\d{1,3}[ \t]*$", RegexOptions.Compiled);

        /// <summary>
        /// Initializes a new instance of the <see cref="IPAddressVerifierAttribute"/> class.
        /// </summary>
        /// <param name="ipAddressPropertyName">Name of the ip address property.</param>
        public IPAddressVerifierAttribute(string ipAddressPropertyName)
        {
            // The property is looked up by name through reflection each time Verifier runs.
            this.IPAddressPropertyName = ipAddressPropertyName;
        }

        /// <summary>
        /// Gets or sets a value indicating whether an empty or null value is accepted by Verifier.
        /// </summary>
        public bool AcceptEmptyValue { get; set; }

        /// <summary>
        /// Gets the Full Message in case of Error or Warning
        /// </summary>
        public string FullMessage { get; private set; }

        /// <summary>
        /// Gets the Short Message in case of Error or Warning
        /// </summary>
        public string ShortMessage { get; private set; }

        /// <summary>
        /// Gets the Severity level in the case of an eventual problem found by verifier
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Gets if save will be Denied
        /// </summary>
        public bool IsDeniedSave { get; private set; }

        /// <summary>
        /// Gets the name of the ip address property in the device binding.
        /// </summary>
        public string IPAddressPropertyName { get; private set; }

        /// <summary>
        /// Method that utilize a property IP Address and validate if you are creating a valid IP
        /// Using a regex to check if the address are a valid Ip Address
        /// </summary>
        /// <param name="deviceBinding">CPU device of which you want to validate the fields</param>
        /// <returns>True or False if the match is invalid</returns>
        [SuppressMessage(
                "Microsoft.Design",
                "CA1031:DoNotCatchGeneralExceptionTypes",
                Justification = "General exceptions is appropriate here.")]
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            var property = deviceBinding.GetType().GetProperty(this.IPAddressPropertyName, BindingFlags.Public | BindingFlags.Instance);
            var value = property.GetValue(deviceBinding, null) as string;

            // Both the shape check and the parse must pass for the address to be accepted.
            if (string.IsNullOrEmpty(value) ? this.AcceptEmptyValue : (IpAddressRegex.IsMatch(value) && NetworkHelper.GetIPAddress(value) != null))
            {
                return true;
            }

            // Only the failing path sets the messages and severity; a later success leaves them as
            // they were.
            this.FullMessage = string.Format(CultureInfo.InvariantCulture, CodeBase.Strings.EthernetHelper_InvalidIpOnField_ShortMessage);
            this.ShortMessage = this.FullMessage;
            this.Severity = Severity.Error;
            this.IsDeniedSave = true;

            return false;
        }
    }
}
