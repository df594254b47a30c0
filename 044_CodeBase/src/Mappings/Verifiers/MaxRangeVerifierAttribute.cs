/*
 * Verifier attribute that fails when a mapping's address range runs past its table limits. It
 * fills the messages only on failure.
 */
using System;
using System.Globalization;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;

namespace CodeBase.Mappings.Verifiers
{
    /// <summary>
    /// On a mapping's start address: the whole range the mapping takes lies within the limits of
    /// its table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MaxRangeVerifierAttribute : Attribute, IDeviceVerifier
    {
        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // The binding must implement IMapRangeable, or the cast throws.
            MapRange range = ((IMapRangeable)deviceBinding).MapRangeInformations;
            // A size below one counts as one, so the start must still lie within the limits. For
            // example, with limits 0..99, index 98 and size 4 end at 101, so the check fails.
            if (range.Index >= range.MinIndex && range.Index + Math.Max(range.Size, 1) - 1 <= range.MaxIndex)
            {
                return true;
            }

            ShortMessage = string.Format(CultureInfo.CurrentCulture, Strings.MaxRangeVerifier_OutOfRange, range.Range, range.MinIndex, range.MaxIndex);
            FullMessage = ShortMessage;
            Severity = Severity.Error;
            return false;
        }
    }
}
