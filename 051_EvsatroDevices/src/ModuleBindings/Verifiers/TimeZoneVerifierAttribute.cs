/*
 * Checks the TimeZone of an SNTP binding as an hours:minutes offset, and records an error that
 * blocks saving when it does not match.
 */
namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    using _3S.ElreVia.Core.Messages;
    using Evsatro.Devices.ModuleBindings.CPUs;
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using CodeBase.DeviceBinding;
    using DeviceBinding.Verifiers;
    using Evsatro.Resources;

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TimeZoneVerifierAttribute : Attribute, ILegacyDeviceVerifier, IDeviceMessage
    {
        /// <summary>
        /// Accepts hours 0 to 12 with an optional minus and optional leading zero, or 13 without a
        /// sign, then two-digit minutes 00 to 59, with spaces or tabs around. "-3:30", "05:45" and
        /// "13:00" match; "-13:00", "14:00" and "5:60" do not.
        /// </summary>
        private static readonly Regex TimeZoneRegex = new Regex(@"^[ \t]*(-?(0?[0-9]|1[0-2])|13):[0-5][0-9][ \t]*$", RegexOptions.Compiled);

        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // The binding must be a CommonSntpBinding.
            var value = (deviceBinding as CommonSntpBinding).TimeZone;

            if (TimeZoneRegex.IsMatch(value))
            {
                return true;
            }

            var message = string.Format(CultureInfo.InvariantCulture, Strings.TimeZoneVerifier_InvalidTimeZoneMessage);
            this.FullMessage = message;
            this.ShortMessage = message;
            this.Severity = Severity.Error;
            this.IsDeniedSave = true;

            return false;
        }
    }
}
