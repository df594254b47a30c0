namespace Modbus.Client.Bindings.Verifiers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using _3S.ElreVia.Core.Messages;
    using CodeBase.DeviceBinding;
    using CodeBase.Grid;

    /// <summary>
    /// Verifies the maximum array size for each function type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MaxReadDataSizeVerifierAttribute : Attribute, IDeviceVerifier
    {
        private Dictionary<ModbusFunction, int[]> _ranges;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxReadDataSizeVerifierAttribute" /> class.
        /// </summary>
        public MaxReadDataSizeVerifierAttribute()
        {
            _ranges = new Dictionary<ModbusFunction, int[]>();
            // Inclusive size limits per read function: 2000 for bit reads, 125 for register reads,
            // and 121 for FC23.
            _ranges.Add(ModbusFunction.FC01, new int[] { 1, 2000 });
            _ranges.Add(ModbusFunction.FC02, new int[] { 1, 2000 });
            _ranges.Add(ModbusFunction.FC03, new int[] { 1, 125 });
            _ranges.Add(ModbusFunction.FC04, new int[] { 1, 125 });
            _ranges.Add(ModbusFunction.FC23, new int[] { 1, 121 });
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
        /// Checks ReadDataSize against its function's limits. Functions without an entry, and
        /// non-request bindings, always pass.
        /// </summary>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            var requestBinding = deviceBinding as BaseRequestBinding;

            if (requestBinding != null && _ranges.ContainsKey(requestBinding.FunctionCode))
            {
                // Despite the names, maxValue holds the lower limit and minValue holds the upper
                // one, and the message receives them in that order.
                int maxValue = _ranges[requestBinding.FunctionCode][0];
                int minValue = _ranges[requestBinding.FunctionCode][1];

                if (requestBinding.ReadDataSize < maxValue || requestBinding.ReadDataSize > minValue)
                {
                    Type functionType = requestBinding.FunctionCode.GetType();
                    object[] customAttributes = functionType.GetField(requestBinding.FunctionCode.ToString()).GetCustomAttributes(typeof(DescriptionLocalizedAttribute), true);
                    // The failure is only reported when the function code has a localized
                    // description attribute; without one, the method returns true even for a size
                    // that is out of range.
                    if (customAttributes.Length > 0)
                    {
                        DescriptionLocalizedAttribute descriptionLocalizedAttribute = customAttributes[0] as DescriptionLocalizedAttribute;
                        string message = string.Format(CultureInfo.InvariantCulture, Strings.MaxDataSizeVerifier_ReadDataSize, descriptionLocalizedAttribute.Description, maxValue, minValue);

                        this.FullMessage = message;
                        this.ShortMessage = message;
                        this.Severity = Severity.Error;
                        this.IsDeniedSave = false;

                        return false;
                    }
                }
            }
            
            return true;
        }
    }
}
