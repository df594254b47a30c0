using System;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Fills a text property, on load, with the name the user sees for the interface of the
    /// binding's connector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class InterfaceNameBindAttribute : Attribute
    {
    }
}
