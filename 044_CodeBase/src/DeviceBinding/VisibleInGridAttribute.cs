using System;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Marks a property that the device data grid shows as a column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class VisibleInGridAttribute : Attribute
    {
    }
}
