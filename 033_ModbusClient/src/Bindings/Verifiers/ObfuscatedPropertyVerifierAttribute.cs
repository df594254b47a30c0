/*
 * Marks a request-binding property with a numeric index and reports whether that index is flagged
 * for a binding's Modbus function code. The answer comes from a fixed rule table. The query method
 * scans the table for the first rule that matches both the binding's function code and this
 * attribute's Index, and returns that rule's flag, or false when none matches. The constructor
 * sets the Index per attribute instance, so each decorated property is matched on its own index
 * against the same table contents.
 */
namespace Modbus.Client.Bindings.Verifiers
{
    using System;
    using CodeBase.DeviceBinding;
    using CodeBase.Grid;

    /// <summary>
    /// Attribute to set if a device binding property is obfuscated or not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ObfuscatedPropertyVerifierAttribute : Attribute, IObfuscatedPropertyAttribute
    {
        /// <summary>
        /// Each (function code, index) pair has its flag set to true: indexes 3, 4 and 5 for FC05,
        /// FC06, FC15, FC16 and FC22, and indexes 6, 7 and 8 for FC01, FC02, FC03 and FC04. No rule
        /// names FC23 or an index outside 3 to 8, so those always yield false. The table is an
        /// instance field and is not modified after construction.
        /// </summary>
        private Rule[] _rules = new Rule[]
        {
            new Rule
            {
                Function = ModbusFunction.FC05,
                Index = 3,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC06,
                Index = 3,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC15,
                Index = 3,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC16,
                Index = 3,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC22,
                Index = 3,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC05,
                Index = 4,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC06,
                Index = 4,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC15,
                Index = 4,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC16,
                Index = 4,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC22,
                Index = 4,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC05,
                Index = 5,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC06,
                Index = 5,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC15,
                Index = 5,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC16,
                Index = 5,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC22,
                Index = 5,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC01,
                Index = 6,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC02,
                Index = 6,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC03,
                Index = 6,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC04,
                Index = 6,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC01,
                Index = 7,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC02,
                Index = 7,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC03,
                Index = 7,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC04,
                Index = 7,
                IsObfuscated = true
            },
                        new Rule
            {
                Function = ModbusFunction.FC01,
                Index = 8,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC02,
                Index = 8,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC03,
                Index = 8,
                IsObfuscated = true
            },
            new Rule
            {
                Function = ModbusFunction.FC04,
                Index = 8,
                IsObfuscated = true
            }};

        /// <summary>
        /// Takes the index the property is matched on; any int is accepted, and a value with no
        /// rule yields false.
        /// </summary>
        public ObfuscatedPropertyVerifierAttribute(int index)
        {
            this.Index = index;
        }

        /// <summary>
        /// Gets the index of obfuscation.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Method to check if the device binding is obfuscated.
        /// </summary>
        /// <param name="deviceBinding"></param>
        /// <returns>Returns true if device binding is obfuscated otherwise - false.</returns>
        public bool IsObfuscated(IDeviceBinding deviceBinding)
        {
            // The binding's FunctionCode selects the rules, so the binding is used as a request
            // binding.
            var requestBinding = deviceBinding as BaseRequestBinding;

            // Linear scan that returns on the first match; the table holds no duplicate pairs, so
            // its order does not affect the result. Example: an FC06 binding with Index 4 matches
            // the seventh rule and returns true, while FC06 with Index 6 matches nothing and falls
            // through to false.
            foreach (var rule in _rules)
            {
                if (rule.Function == requestBinding.FunctionCode && rule.Index == this.Index)
                {
                    return rule.IsObfuscated;
                }
            }

            // Reached for any function code and index pair that is absent from the table.
            return false;
        }

        /// <summary>
        /// One table row: a function code, a property index and the value returned when both match.
        /// </summary>
        private class Rule
        {
            public ModbusFunction Function { get; set; }

            public int Index { get; set; }

            public bool IsObfuscated { get; set; }
        }       
    }
}
