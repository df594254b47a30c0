/*
 * Gets the numeric rate for a BaudRateIdentifierEnum member by reading, through reflection, the
 * BaudRateValueAttribute on that enum field.
 */
using System;
using System.Linq;

namespace Evsatro.Devices.ModuleBindings.Enums.BaudRate
{
    public static class BaudRateExtensions
    {
        public static int GetBaudRateValue(this BaudRateIdentifierEnum baudRate)
        {
            // The enum's numeric values are not the rates (Baudrate31250 is 10), so the field is
            // found by name. Baudrate31250 yields 31250, and a field without the attribute yields
            // 0.
            return (baudRate.GetType()
                .GetField(baudRate.ToString())
                .GetCustomAttributes(typeof(BaudRateValueAttribute), false)
                .FirstOrDefault() as BaudRateValueAttribute)?.Value ?? 0;
        }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public class BaudRateValueAttribute : Attribute
    {
        public BaudRateValueAttribute(int value)
        {
            this.Value = value;
        }

        public int Value { get; }
    }
}
