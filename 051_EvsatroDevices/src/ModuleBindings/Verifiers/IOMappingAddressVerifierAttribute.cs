/*
 * Validates the Address of an I/O mapping as an attribute on that property. Checks are skipped
 * during compile or locate, and also when IOMappingCommonCode finds no data element with an
 * IoMapping. Otherwise the address must be non-empty unless the element assigns addresses
 * automatically. It must also match the IEC address format, start with the same prefix as the
 * element's IecAddress, and have a number that fits an int. Each failure goes through
 * ErrorMessage, which fills the message properties and returns false.
 */
namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    using CodeBase.CommonInterfaces;
    using CodeBase.Helper;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Messages;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;
    using CodeBase.DeviceBinding;
    using DeviceBinding.Verifiers;
    using Evsatro.Resources;

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingAddressVerifierAttribute : Attribute, ILegacyDeviceVerifier, IDeviceMessage
    {
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly Regex iecAddressRegex = new Regex("^%[MIQ][XBWDL](\\d+(\\.[0-7])?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly Regex inputOrOutputAddressRegex = new Regex(@"^%[MIQ][XBWDL]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly Regex firstIntFromNumberRegex = new Regex(@"\d+", RegexOptions.Compiled);

        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            var eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();
            if (eventManager != null && eventManager.IsCompilingOrLocating)
            {
                return true;
            }

            // A binding that is not an IOMappingAbstract gets no data element, so the check below
            // returns before ioMapp is used.
            var ioMapp = deviceBinding as IOMappingAbstract;
            var ioMappingDataElement = IOMappingCommonCode.GetIOMappingDataElement(deviceBinding);
            if (ioMappingDataElement == null || ioMappingDataElement.IoMapping == null)
            {
                return true;
            }

            var address = ioMapp.Address;

            if (string.IsNullOrEmpty(address))
            {
                if (ioMappingDataElement.IoMapping.AutomaticIecAddress)
                {
                    return true;
                }

                return this.ErrorMessage(string.Format(CultureInfo.InvariantCulture, Strings.IOMappingAddressVerifier_ThisAdressCantBeEmptyMessage, Property.GetPropertyName(() => ioMapp.Address)));
            }
            else if (iecAddressRegex.IsMatch(address))
            {
                // The expected prefix comes from the data element's own address. If that address
                // has no such prefix, the expected text is empty, IndexOf finds it at position 0,
                // and the check passes.
                StringBuilder expectedAddress = new StringBuilder(inputOrOutputAddressRegex.Match(ioMappingDataElement.IoMapping.IecAddress).Value);

                // The prefix is compared without regard to case, as the format match is. For
                // example "%iw3" passes against an expected "%IW".
                if (address.IndexOf(expectedAddress.ToString(), StringComparison.OrdinalIgnoreCase) < 0)
                {
                    return this.ErrorMessage(string.Format(CultureInfo.InvariantCulture, Strings.IOMappingAddressVerifier_InvalidAddressMessge, ioMapp.Address, Property.GetPropertyName(() => ioMapp.Address), expectedAddress.ToString()));
                }
                else
                {
                    int addressNumber;
                    // Digits that overflow int fail the parse, for example "%IW3000000000". That
                    // case produces the range message with int.MaxValue as the limit.
                    if (int.TryParse(firstIntFromNumberRegex.Match(address).Value, out addressNumber))
                    {
                        return true;
                    }

                    return this.ErrorMessage(string.Format(CultureInfo.InvariantCulture, Strings.IOMappingAddressVerifier_InvalidAddressRangeMessage, ioMapp.Address, Property.GetPropertyName(() => ioMapp.Address), int.MaxValue));
                }
            }
            else
            {
                return this.ErrorMessage(string.Format(CultureInfo.InvariantCulture, Strings.IOMappingAddressVerifier_InvalidAddressFormatMessage, ioMapp.Address, Property.GetPropertyName(() => ioMapp.Address)));
            }
        }

        /// <summary>
        /// Puts the message in both message properties, marks it as an error that blocks saving,
        /// and returns false so callers can return its result directly.
        /// </summary>
        private bool ErrorMessage(string message)
        {
            this.FullMessage = message;
            this.ShortMessage = message;
            this.Severity = Severity.Error;
            this.IsDeniedSave = true;

            return false;
        }
    }
}
