using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using CodeBase;
using CodeBase.CommonInterfaces;
using CodeBase.DeviceBinding;
using CodeBase.Helper;

namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// Class that will validate the string in field to see if it are a valid IEC address according
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingAddressVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Main IEC address
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly Regex iecAddressRegex = new Regex(@"^%[MIQ][XBWDL](\d+(\.[0-7])?)$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Main IEC address
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly Regex inputOrOutputAddressRegex = new Regex(@"^%[MIQ][XBWDL]", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// First int in the sent string
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly Regex firstIntFromNumberRegex = new Regex(@"\d+", RegexOptions.Compiled);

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
        /// Method that utilize the Address property of the Mapping binding and validate if this are a valid IEC address
        /// </summary>
        /// <param name="deviceBinding">Mapping device of which you want to validate the fields</param>
        /// <returns>True or False if the match is invalid</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // Verification is skipped while compiling or locating, to avoid flooding the message
            // list.
            var eManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();

            // To don't fill the message box with useless messages and we must check just in
            // the compile time and offline simulathion
            if (eManager != null && eManager.IsCompilingOrLocating)
            {
                return true;
            }

            var ioMapping = deviceBinding as IOMappingAbstract;
            var mappingDataElement = IOMappingCommonCode.GetIOMappingDataElement(deviceBinding);

            // We cant use the data element without your io mapping
            if (mappingDataElement == null || mappingDataElement.IoMapping == null)
            {
                // Without a resolved data element there is nothing to compare against, so the
                // check passes.
                return true;
            }

            var address = ioMapping.Address;

            if (string.IsNullOrEmpty(address))
            {
                // An empty address is acceptable only when the IEC address is assigned
                // automatically.
                if (mappingDataElement.IoMapping.AutomaticIecAddress)
                {
                    return true;
                }
                else
                {
                    return ErrorMessage(string.Format(
                        CultureInfo.InvariantCulture,
                        Resources.Strings.IOMappingAddressVerifier_ThisAdressCantBeEmptyMessage,
                        Property.GetPropertyName<string>(() => ioMapping.Address)));
                }
            }

            if (iecAddressRegex.IsMatch(address))
            {
                StringBuilder correctAddressRange = new StringBuilder(inputOrOutputAddressRegex.Match(mappingDataElement.IoMapping.IecAddress).Value);

                // The typed address has to contain the prefix of the assigned address; for
                // example, if the device has %IW0, then "%QW5" is rejected.
                if (address.IndexOf(correctAddressRange.ToString(), StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // The regex already allows only digits, so this fails only when the first
                    // number is larger than int.MaxValue.
                    if (int.TryParse(firstIntFromNumberRegex.Match(address).Value, out int value))
                    {
                        return true;
                    }
                    else
                    {
                        return ErrorMessage(string.Format(
                            CultureInfo.InvariantCulture,
                            Resources.Strings.IOMappingAddressVerifier_InvalidAddressRangeMessage,
                            ioMapping.Address,
                            Property.GetPropertyName<string>(() => ioMapping.Address),
                            int.MaxValue));
                    }
                }
                else
                {
                    return ErrorMessage(string.Format(
                        CultureInfo.InvariantCulture,
                        Resources.Strings.IOMappingAddressVerifier_InvalidAddressMessge,
                        ioMapping.Address,
                        Property.GetPropertyName<string>(() => ioMapping.Address),
                        correctAddressRange.ToString()));
                }
            }
            else
            {
                return ErrorMessage(string.Format(
                    CultureInfo.InvariantCulture,
                    Resources.Strings.IOMappingAddressVerifier_InvalidAddressFormatMessage,
                    ioMapping.Address,
                    Property.GetPropertyName<string>(() => ioMapping.Address)));
            }
        }

        /// <summary>
        /// Return error message.
        /// </summary>
        /// <param name="message">Error Message.</param>
        /// <returns>False.</returns>
        private bool ErrorMessage(string message)
        {
            FullMessage = message;
            ShortMessage = message;
            Severity = Severity.Error;
            IsDeniedSave = true;

            return false;
        }
    }
}
