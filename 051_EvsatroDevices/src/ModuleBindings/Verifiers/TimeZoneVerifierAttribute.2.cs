using System;
using System.Globalization;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// Class that will validate the string in field to see if it are a valid time zone eg: 18:00 or -10:57
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TimeZoneVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Regex to know if the time zone is valid
        /// </summary>
        private static readonly Regex TimeZoneRegex = new Regex(@"^[ \t]*(-?(0?[0-9]|1[0-2])|13):[0-5][0-9][ \t]*$", RegexOptions.Compiled);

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
        /// Method that utilize the Time zone propert of the CPU and validate if you are utilized the correct time zone format.
        /// </summary>
        /// <param name="deviceBinding">CPU device of which you want to validate the fields</param>
        /// <returns>True or False if the match is invalid</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // The binding must be a CommonSntpBinding; any other type gives a null reference.
            var deviceBindingValue = (deviceBinding as CommonSntpBinding).TimeZone;

            if (TimeZoneRegex.IsMatch(deviceBindingValue))
            {
                return true;
            }
            else
            {
                var strMessage = string.Format(CultureInfo.InvariantCulture, Strings.TimeZoneVerifier_InvalidTimeZoneMessage);

                FullMessage = strMessage;
                ShortMessage = strMessage;
                Severity = Severity.Error;
                IsDeniedSave = true;

                return false;
            }
        }
    }
}
