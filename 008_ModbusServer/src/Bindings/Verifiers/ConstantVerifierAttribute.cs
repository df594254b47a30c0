/*
 * Flags a mapping whose variable is a constant when its Modbus data type is neither Coil nor
 * InputRegister. Verifier sets the message and severity properties only when the check fails, so
 * callers read them after a false result. After a true result they keep whatever an earlier
 * failure left.
 */
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;
using CodeBase.Grid;
using CodeBase.Mappings;
using CodeBase.Verifiers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace Modbus.Server.Bindings.Verifiers
{
#pragma warning disable CA1813 // Avoid unsealed attributes
	[AttributeUsage(AttributeTargets.Property)]
    [Obsolete("Refactory requested. Use 'CodeBase.Verifiers.ConstantVerifierAttribute' instead of this.")]
    public sealed class ConstantVerifierAttribute : Attribute, IDeviceVerifier
    {
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly ModbusServerDataType[] acceptedDataTypes = new[]
        {
            ModbusServerDataType.Coil, ModbusServerDataType.InputRegister
        };

#pragma warning disable SA1623 // Property summary documentation should match accessors
        /// <summary>
        /// Gets message
        /// </summary>
        public string FullMessage { get; private set; }

        /// <summary>
        /// Gets message
        /// </summary>
        public string ShortMessage { get; private set; }

        /// <summary>
        /// Gets severity
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Gets if it is Denied Save
        /// </summary>
        public bool IsDeniedSave { get; private set; }
#pragma warning restore SA1623 // Property summary documentation should match accessors

        /// <summary>Verifies a device binding.</summary>
        /// <param name="deviceBinding">The device binding to be verified.</param>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // A direct cast, so a binding that is not a BaseMappingBinding throws
            // InvalidCastException instead of returning false.
            var mappingBinding = (BaseMappingBinding)deviceBinding;
            // For example, a constant mapped to HoldingRegister fails here, while the same
            // constant mapped to Coil passes.
            if (mappingBinding.MappingVariable.IsConstant(VarConstant.Constant) && !acceptedDataTypes.Contains(mappingBinding.DataType))
            {
                string description = DescriptionLocalizedAttribute.GetDescription(mappingBinding.DataType);
                // The full message gets the value variable and the localized data type
                // description; the short one gets the description only.
                FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.ConstantVerifier_FullMessage, mappingBinding.ValueVariable, description);
                ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.ConstantVerifier_ShortMessage, description);
                Severity = Severity.Warning;
                // IsDeniedSave is never assigned in this class, so it remains false on every
                // result.
                return false;
            }

            return true;
        }
    }
#pragma warning restore CA1813 // Avoid unsealed attributes
}
