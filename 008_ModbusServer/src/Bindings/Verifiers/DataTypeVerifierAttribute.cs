/*
 * Checks that a mapping's variable type suits its Modbus data type, using a table of allowed type
 * names per data type built in the constructor. Verifier looks the data type up and searches its
 * list for the variable type name. On failure it fills the message properties with either the bit
 * pair or the register pair of texts and sets a warning severity.
 */
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;
using CodeBase.Grid;
using System;
using System.Collections.Generic;

namespace Modbus.Server.Bindings.Verifiers
{
#pragma warning disable CA1813 // Avoid unsealed attributes
	[AttributeUsage(AttributeTargets.Property)]
    public sealed class DataTypeVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Keyed by Modbus data type; each value lists the variable type names accepted for it,
        /// matched by exact, case-sensitive string comparison.
        /// </summary>
        private Dictionary<ModbusServerDataType, List<string>> _constraints;

        public DataTypeVerifierAttribute()
        {
            _constraints = new Dictionary<ModbusServerDataType, List<string>>();
            
            // Input and Coil accept only BIT and BOOL, while both register types accept the same
            // eleven type names.
            AddConstraint(ModbusServerDataType.Input, "BIT", "BOOL");
            AddConstraint(ModbusServerDataType.Coil, "BIT", "BOOL");
            AddConstraint(ModbusServerDataType.InputRegister, "INT", "UINT", "WORD", "REAL", "DINT", "UDINT", "DWORD", "LREAL", "LINT", "ULINT", "LWORD");
            AddConstraint(ModbusServerDataType.HoldingRegister, "INT", "UINT", "WORD", "REAL", "DINT", "UDINT", "DWORD", "LREAL", "LINT", "ULINT", "LWORD");
        }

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

        /// <summary>Verifies a device binding.</summary>
        /// <param name="deviceBinding">The device binding to be verified.</param>
        public bool Verifier( IDeviceBinding deviceBinding )
        {
            var bindMapping = deviceBinding as BaseMappingBinding;
            var hasConstraint = false;

            // A data type with no entry leaves hasConstraint false, so it fails and, not being
            // Input or Coil, gets the register messages.
            if(_constraints.ContainsKey(bindMapping.DataType))
            {
                // For example, Coil with variable type "INT" gives IndexOf of -1 and fails, while
                // Coil with "BOOL" passes.
                hasConstraint = _constraints[ bindMapping.DataType].IndexOf(bindMapping.VariableType) >= 0;
            }

            if(!hasConstraint)
            { 
                var fullMessage = string.Empty;
                var shortMessage = string.Empty;

                if(bindMapping.DataType == ModbusServerDataType.Input || bindMapping.DataType == ModbusServerDataType.Coil)
                {
                    fullMessage = Strings.DataTypeVerifierCoilInputStatus_FullMessage;
                    shortMessage = Strings.DataTypeVerifierCoilInputStatus_ShortMessage;
                }
                else
                {
                    fullMessage = Strings.DataTypeVerifierInputRegisterHoldingRegister_FullMessage;
                    shortMessage = Strings.DataTypeVerifierInputRegisterHoldingRegister_ShortMessage;
                }
            
                // Set only on failure, so after a passing check these still hold the previous
                // failure's values.
                FullMessage = fullMessage;
                ShortMessage = shortMessage;
                Severity = Severity.Warning;
                IsDeniedSave = false;
            }

            return hasConstraint;
        }

        private void AddConstraint(ModbusServerDataType dataType, params string[] types)
        {
            // Dictionary.Add throws on a repeated data type, so each type can be registered only
            // once.
            _constraints.Add(dataType, new List<string>(types));
        }
    }
#pragma warning restore CA1813 // Avoid unsealed attributes
}
