namespace Modbus.Client.Bindings.Verifiers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using _3S.ElreVia.Core.Messages;
    using CodeBase.DeviceBinding;
    using CodeBase.Grid;

    /// <summary>
    /// Verifies whether a constant variable is mapped to an accepted data type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    [Obsolete("Refactory requested. Use 'CodeBase.Verifiers.ConstantVerifierAttribute' instead of this.")]
    public sealed class ConstantVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Constants may only be mapped to these types; input-only types such as DiscreteInput and
        /// InputRegister are refused.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly ModbusDataType[] acceptedDataTypes = new ModbusDataType[] { ModbusDataType.Boolean, ModbusDataType.RegisterMask, ModbusDataType.HoldingRegisterMask, ModbusDataType.HoldingRegisterMaskOr, ModbusDataType.HoldingRegister };

        /// <summary>
        /// Gets the text to be displayed on the description panel.
        /// </summary>
        public string FullMessage { get; private set; }

        /// <summary>
        /// Gets the text to be displayed on the property grid.
        /// </summary>
        public string ShortMessage { get; private set; }

        /// <summary>
        /// Gets the message severity level to be displayed on the description panel.
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the save of a device is done when verification fails
        /// </summary>
        public bool IsDeniedSave { get; private set; }

        /// <summary>
        /// Method to verify specific conditions and return whether those conditions are valid.
        /// </summary>
        /// <param name="deviceBinding">DeviceBinding object containing the properties to be verified.</param>
        /// <returns>Returns whether the conditions are valid.</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // The direct cast throws if the binding is not a BaseMappingBinding, so this attribute
            // must only be placed on mapping binding properties.
            BaseMappingBinding mappingBinding = (BaseMappingBinding)deviceBinding;
            if (mappingBinding.MappingVariable.IsConstant(CodeBase.Mappings.VarConstant.Is) && !acceptedDataTypes.Contains(mappingBinding.DataType))
            {
                string dataTypeNameDescription = DescriptionLocalizedAttribute.GetDescription(mappingBinding.DataType);
                this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.ConstantVerifier_FullMessage, mappingBinding.ValueVariable, dataTypeNameDescription);
                this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.ConstantVerifier_ShortMessage, dataTypeNameDescription);
                this.Severity = Severity.Error;
                // IsDeniedSave is never set here and keeps its default of false, so a failed check
                // does not block saving.
                return false;
            }
            
            return true;
        }
    }
}
