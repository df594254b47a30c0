namespace Modbus.Client.Bindings.Verifiers
{
    using System;
    using System.Globalization;
    using _3S.ElreVia.Core.Messages;
    using CodeBase;
    using CodeBase.DeviceBinding;

    /// <summary>
    /// Verifier for property ReadDataSize and ReadDataStartAddress to verify if is in the range.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MaxRangeDataSizeVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaxRangeDataSizeVerifierAttribute" /> class.
        /// </summary>
        /// <param name="startPropertyId">Property identifier of the start address.</param>
        /// <param name="sizePropertyId">Property identifier of the size.</param>
        public MaxRangeDataSizeVerifierAttribute(int startPropertyId, int sizePropertyId)
        {
            this.StartPropertyId = startPropertyId;
            this.SizePropertyId = sizePropertyId;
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
        /// Gets the property identifier of the start address.
        /// </summary>
        public int StartPropertyId { get; private set; }

        /// <summary>
        /// Gets the property identifier of the size.
        /// </summary>
        public int SizePropertyId { get; private set; }

        /// <summary>
        /// Method to verify specific conditions.
        /// </summary>
        /// <param name="deviceBinding">DeviceBinding object containing the properties to be verified.</param>
        /// <returns>True when condition is validate otherwise return false.</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // The start and size properties are found through their PositionId offsets, so
            // renaming the properties does not affect this check.
            Type modelType = deviceBinding.GetType();
            int? startValue = null;
            int? sizeValue = null;
            string valueName = string.Empty;

            foreach (System.Reflection.PropertyInfo propertyInfo in modelType.GetProperties())
            {
                object[] customAttributes = propertyInfo.GetCustomAttributes(typeof(PositionIdAttribute), true);
                if (customAttributes.Length > 0)
                {
                    PositionIdAttribute positionIdAttribute = customAttributes[0] as PositionIdAttribute;

                    if (positionIdAttribute != null)
                    {
                        if (positionIdAttribute.Offset == this.StartPropertyId)
                        {
                            startValue = propertyInfo.GetValue(deviceBinding, null) as int?;
                        }

                        if (positionIdAttribute.Offset == this.SizePropertyId)
                        {
                            sizeValue = propertyInfo.GetValue(deviceBinding, null) as int?;
                        }

                        // The limits are read from the start property's description, and the last
                        // address is checked against them.
                        if (positionIdAttribute.Offset == this.StartPropertyId)
                        {
                            valueName = propertyInfo.Name;
                        }
                    }
                }
            }

            // Missing values or a size of 0 or less skip the check.
            if (startValue != null && sizeValue != null && !string.IsNullOrEmpty(valueName) && sizeValue > 0)
            {
                // This is the last address used. For example, start 100 with size 10 gives 109,
                // which must lie within the start property's min and max.
                int? readDataLimit = startValue + sizeValue - 1;
                // Only these three binding types are registered. The description lookup depends on
                // the binding's type being one of them.
                DeviceAdapter adapter = new DeviceAdapter();
                adapter.AddDeviceBindType(typeof(ModbusClientDeviceRequestBinding));
                adapter.AddDeviceBindType(typeof(ModbusMasterDeviceRequestBinding));
                adapter.AddDeviceBindType(typeof(ModbusClientNX5100RequestBinding));
                CodeBase.DeviceBinding.PropertyDescription propertyDescription = adapter.GetPropertyDescription(modelType, valueName);
                // Both limits must parse as integers, or int.Parse throws.
                int minValue = int.Parse(propertyDescription.MinValue, CultureInfo.InvariantCulture);
                int maxValue = int.Parse(propertyDescription.MaxValue, CultureInfo.InvariantCulture);

                if (readDataLimit < minValue || readDataLimit > maxValue)
                {
                    this.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.MaxRangeVerifier_FullMessage, minValue, maxValue);
                    this.ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.MaxRangeVerifier_ShortMessage, minValue, maxValue);
                    this.Severity = Severity.Error;
                    this.IsDeniedSave = false;
                    return false;
                }
            }

            return true;
        }
    }
}
