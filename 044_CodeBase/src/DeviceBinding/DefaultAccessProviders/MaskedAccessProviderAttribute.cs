using System;
using System.Globalization;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding.DefaultAccessProviders
{
    /// <summary>
    /// Binds a flag to the bits of the mask in a parameter's whole-number value: the flag is set
    /// when any of them is set; writing sets or clears them and leaves the other bits as they are.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MaskedAccessProviderAttribute : Attribute, IParameterAccessProvider
    {
        public MaskedAccessProviderAttribute(long mask)
        {
            Mask = mask;
        }

        public long Mask { get; }

        public object Read(IDataElement element, object current)
        {
            return (ToNumber(element.Value) & Mask) != 0;
        }

        public void Write(IDataElement element, object value)
        {
            long number = ToNumber(element.Value);
            number = (bool)value ? number | Mask : number & ~Mask;
            element.Value = number.ToString(CultureInfo.InvariantCulture);
        }

        private static long ToNumber(string text)
        {
            long number;
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : 0;
        }
    }
}
