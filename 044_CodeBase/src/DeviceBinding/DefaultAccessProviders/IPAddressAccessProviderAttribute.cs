using System;
using System.Linq;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding.DefaultAccessProviders
{
    /// <summary>
    /// Binds a dotted IP address text to a parameter that holds the address as its four bytes
    /// (sub-elements), or as text when the parameter has no sub-elements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class IPAddressAccessProviderAttribute : Attribute, IParameterAccessProvider
    {
        public object Read(IDataElement element, object current)
        {
            return element.HasSubElements ? string.Join(".", element.SubElements.Select(octet => octet.Value)) : element.Value;
        }

        public void Write(IDataElement element, object value)
        {
            string address = (string)value ?? string.Empty;
            if (!element.HasSubElements)
            {
                element.Value = address;
                return;
            }

            string[] octets = address.Split('.');
            for (int index = 0; index < element.SubElements.Count; index++)
            {
                element.SubElements[index].Value = index < octets.Length ? octets[index] : "0";
            }
        }
    }
}
