/*
 * Checks that a request's write size lies within the inclusive bounds allowed for its write
 * function code, and on failure sets a message naming the function and both bounds. The bounds
 * live in a table filled once per instance. Requests whose code is not in the table always pass,
 * and so do bindings that are not requests.
 */
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.Grid;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Modbus.Client.Bindings.Verifiers
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MaxWriteDataSizeVerifierAttribute : Attribute, IDeviceVerifier
    {
        public string FullMessage { get; private set; }
        public string ShortMessage { get; private set; }
        public _3S.ElreVia.Core.Messages.Severity Severity { get; private set; }
        public bool IsDeniedSave { get; private set; }

        /// <summary>
        /// Maps each write function code to a two-element array: the minimum write size, then the
        /// maximum.
        /// </summary>
        private Dictionary<ModbusFunction, int[]> _ranges;

        private void Init()
        {
            /* On MODBUS Bindings that should implement this attribute a FC is selectable by the command enum -> Initializing only supported ones*/
            _ranges.Add(ModbusFunction.FC05, new int[] { 1, 1 });
            _ranges.Add(ModbusFunction.FC06, new int[] { 1, 1 });
            // Example: FC16 with a write size of 124 is above 123 and fails, while 123 passes.
            // FC05, FC06 and FC22 accept exactly one item.
            _ranges.Add(ModbusFunction.FC15, new int[] { 1, 1968 });
            _ranges.Add(ModbusFunction.FC16, new int[] { 1, 123 });
            _ranges.Add(ModbusFunction.FC22, new int[] { 1, 1});
            _ranges.Add(ModbusFunction.FC23, new int[] { 1, 121 });
        }

        public MaxWriteDataSizeVerifierAttribute()
        {
            _ranges = new Dictionary<ModbusFunction, int[]>();
            Init();
        }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            BaseRequestBinding rB = deviceBinding as BaseRequestBinding;
            if (rB != null)
            {
                if (_ranges.ContainsKey(rB.FunctionCode))
                {
                    int minSize = _ranges[rB.FunctionCode][0];
                    int maxSize = _ranges[rB.FunctionCode][1];
                    if (rB.WriteDataSize < minSize || rB.WriteDataSize > maxSize)
                    {
                        // Reads the localized description by reflection from the enum field's
                        // DescriptionLocalized attribute. If no such attribute is found, no
                        // message is set and the request passes.
                        object[] attributes = rB.FunctionCode.GetType().GetField(rB.FunctionCode.ToString()).GetCustomAttributes(typeof(DescriptionLocalizedAttribute), true);
                        if (attributes.Length > 0)
                        {
                            DescriptionLocalizedAttribute attribute = attributes[0] as DescriptionLocalizedAttribute;
                            string message = string.Format(CultureInfo.InvariantCulture, Strings.MaxDataSizeVerifier_WriteDataSize, attribute.Description, minSize, maxSize);
                            FullMessage = message;
                            ShortMessage = message;
                            Severity = _3S.ElreVia.Core.Messages.Severity.HighImportance;
                            // The failure is reported at high importance but does not block
                            // saving.
                            IsDeniedSave = false;
                            return false;
                        }
                    }
                }
            }

            return true;
        }
    }
}
