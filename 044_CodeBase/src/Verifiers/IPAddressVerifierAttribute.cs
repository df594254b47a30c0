/*
 * Checks that the string property of a binding tagged with a PositionId of the same parameter id
 * holds a dotted IPv4 address. Only a failure writes the message, severity and save-denial
 * properties.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;

namespace CodeBase.Verifiers
{
    /// <summary>
    /// On the property of an IP address parameter (named by its parameter id): the text is four
    /// dotted numbers that make an IPv4 address. A wrong address is an error and is not saved.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class IPAddressVerifierAttribute : Attribute, IDeviceVerifier
    {
        private static readonly Regex IpAddressRegex = new Regex(@"^[ \t]*(\d{1,3}\.){3}\d{1,3}[ \t]*$", RegexOptions.Compiled);

        public IPAddressVerifierAttribute(long parameterId)
        {
            ParameterId = parameterId;
        }

        public long ParameterId { get; }

        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // First throws if no public instance property carries a matching PositionId.
            PropertyInfo property = deviceBinding.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .First(candidate => candidate.GetCustomAttributes(typeof(PositionIdAttribute), true).Cast<PositionIdAttribute>().Any(position => position.ParameterId == ParameterId));
            // A null or non-string value becomes empty, which the pattern rejects.
            string value = property.GetValue(deviceBinding, null) as string ?? string.Empty;
            // The pattern keeps out short forms that TryParse accepts, such as "10.1". Trim
            // removes the allowed spaces and tabs before parsing.
            if (IpAddressRegex.IsMatch(value) && IPAddress.TryParse(value.Trim(), out _))
            {
                return true;
            }

            FullMessage = string.Format(CultureInfo.CurrentCulture, Strings.IPAddressVerifier_Invalid, value);
            ShortMessage = FullMessage;
            Severity = Severity.Error;
            IsDeniedSave = true;
            return false;
        }
    }
}
