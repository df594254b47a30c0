/*
 * Decides, per grid column, whether a request's property is locked for the function code the
 * request has selected. The attribute is placed on a property together with that property's column
 * index. IsReadOnly looks up the pair of function code and index in a fixed rule table.
 */
using System;
using CodeBase.DeviceBinding;
using CodeBase.Grid;

namespace Modbus.Client.Bindings.Verifiers
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReadOnlyPropertyVerifierAttribute : Attribute, IReadOnlyPropertyAttribute
    {
        public int Index { get; private set; }

        private class Rule
        {
            public ModbusFunction Function { get; set; }
            public int Index { get; set; }
            public bool IsReadOnly { get; set; }
        }

        /// <summary>
        /// Columns 3 and 4 are locked for the write-only codes FC05, FC06, FC15, FC16 and FC22.
        /// Columns 6 and 7 are locked for the read-only codes FC01 to FC04, and column 7 is also
        /// locked for FC22. FC23 has no rules, so all of its columns stay editable.
        /// </summary>
        private Rule[] _rules = new Rule[]
        {
            new Rule(){Function = ModbusFunction.FC05, Index = 3, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC06, Index = 3, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC15, Index = 3, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC16, Index = 3, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC22, Index = 3, IsReadOnly = true},

            new Rule(){Function = ModbusFunction.FC05, Index = 4, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC06, Index = 4, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC15, Index = 4, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC16, Index = 4, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC22, Index = 4, IsReadOnly = true},

            /*Only FC1-4 can read any data, writing is forbidden*/
            new Rule(){Function = ModbusFunction.FC01, Index = 6, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC02, Index = 6, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC03, Index = 6, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC04, Index = 6, IsReadOnly = true},

            new Rule(){Function = ModbusFunction.FC01, Index = 7, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC02, Index = 7, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC03, Index = 7, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC04, Index = 7, IsReadOnly = true},
            new Rule(){Function = ModbusFunction.FC22, Index = 7, IsReadOnly = true},
        };

        #region Constructors

        public ReadOnlyPropertyVerifierAttribute(int index)
        {
            Index = index;
        }

        #endregion Constructors

        public bool IsReadOnly(IDeviceBinding deviceBinding)
        {
            // The binding is treated as a request. The first rule that matches both its function
            // code and this attribute's index decides the result; with no match, e.g. FC23 at
            // column 3, the property is editable.
            BaseRequestBinding rB = deviceBinding as BaseRequestBinding;
            foreach (Rule rule in _rules)
            {
                if (rule.Function == rB.FunctionCode && rule.Index == Index)
                {
                    return rule.IsReadOnly;
                }
            }

            return false;
        }
    }
}
