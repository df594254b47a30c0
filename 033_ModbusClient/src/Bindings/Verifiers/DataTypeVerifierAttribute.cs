namespace Modbus.Client.Bindings.Verifiers
{
    using System;
    using System.Collections.Generic;
    using _3S.ElreVia.Core.Messages;
    using CodeBase.DeviceBinding;

    /// <summary>
    /// Verifier for the variable type with the DataType property from BaseMappingBinding class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataTypeVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Maps each data type to the IEC variable types it accepts. A data type without an entry
        /// always fails verification.
        /// </summary>
        private Dictionary<ModbusDataType, List<string>> _constraints;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeVerifierAttribute" /> class.
        /// </summary>
        public DataTypeVerifierAttribute()
        {
            _constraints = new Dictionary<ModbusDataType, List<string>>();

            // Bit-type data types accept only BIT and BOOL variables.
            this.AddConstraint(ModbusDataType.Boolean, "BIT", "BOOL");
            this.AddConstraint(ModbusDataType.RegisterMask, "BIT", "BOOL");
            this.AddConstraint(ModbusDataType.DiscreteInput, "BIT", "BOOL");

            this.AddConstraint(ModbusDataType.InputRegister, "INT", "UINT", "WORD", "REAL", "DINT", "UDINT", "DWORD", "LREAL", "LINT", "ULINT", "LWORD");
            this.AddConstraint(ModbusDataType.HoldingRegister, "INT", "UINT", "WORD", "REAL", "DINT", "UDINT", "DWORD", "LREAL", "LINT", "ULINT", "LWORD");
            this.AddConstraint(ModbusDataType.HoldingRegisterMask, "INT", "UINT", "WORD", "REAL", "DINT", "UDINT", "DWORD", "LREAL", "LINT", "ULINT", "LWORD");

            // The mask-or and analog coding types accept only 16-bit types, unlike the other
            // register types, which also accept 32-bit and 64-bit ones.
            this.AddConstraint(ModbusDataType.HoldingRegisterMaskOr, "INT", "UINT", "WORD");
            this.AddConstraint(ModbusDataType.AnalogCoding, "INT", "UINT", "WORD");
        }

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
        /// Verify DataType property if is in the allowed values list.
        /// </summary>
        /// <param name="deviceBinding">DeviceBinding object containing the properties to be verified.</param>
        /// <returns>true if is correct otherwise, returns false</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // A non-mapping binding becomes null and throws when HasErrors is read below.
            BaseMappingBinding mappingBinding = deviceBinding as BaseMappingBinding;
            
            // A binding that already has errors passes this check, so only one error is shown for
            // it.
            if (mappingBinding.HasErrors)
            {
                return true;
            }

            bool result = false;

            if (_constraints.ContainsKey(mappingBinding.DataType))
            {
                // The match is exact and case-sensitive against the listed names.
                result = _constraints[mappingBinding.DataType].IndexOf(mappingBinding.VariableType) >= 0;
            }

            if (!result)
            {
                string message = string.Empty;

                if (mappingBinding.DataType == ModbusDataType.Boolean || mappingBinding.DataType == ModbusDataType.RegisterMask || mappingBinding.DataType == ModbusDataType.DiscreteInput)
                {
                    message = Strings.ModbusDataTypeVerifier_CoilInputStatus;
                }
                else if (mappingBinding.DataType == ModbusDataType.HoldingRegister || mappingBinding.DataType == ModbusDataType.InputRegister || mappingBinding.DataType == ModbusDataType.HoldingRegisterMask)
                {
                    message = Strings.ModbusDataTypeVerifier_InputRegisterHoldingRegister;
                }
                else
                {
                    message = Strings.ModbusDataTypeVerifier_HoldingRegisterMaskAndHoldingRegisterMaskOr;
                }

                this.FullMessage = message;
                this.ShortMessage = message;
                this.Severity = Severity.Error;
                this.IsDeniedSave = false;
            }
            
            return result;
        }

        private void AddConstraint(ModbusDataType dataType, params string[] types)
        {
            _constraints.Add(dataType, new List<string>(types));
        }
    }
}
