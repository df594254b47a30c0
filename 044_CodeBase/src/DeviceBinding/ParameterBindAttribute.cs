using System;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Binds a property to a device parameter: by its id, or, for a binding of a parameter list
    /// entry (<see cref="IDeviceIndexed"/>), to a sub-element of the entry's parameter. A path
    /// reaches into the parameter: "Value" is the parameter's own value, "Value/BitN" bit N of it,
    /// any other name a sub-element ("a/b" for nested ones).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ParameterBindAttribute : Attribute
    {
        public ParameterBindAttribute(long id)
            : this(id, "Value")
        {
        }

        public ParameterBindAttribute(long id, string path)
        {
            Id = id;
            Path = path;
        }

        /// <summary>
        /// Binds to the parameter's value; <paramref name="group"/> tells which page of the device
        /// editor shows it.
        /// </summary>
        public ParameterBindAttribute(long id, int group)
            : this(id)
        {
            Group = group;
        }

        /// <summary>
        /// Binds to a sub-element of a parameter list entry.
        /// </summary>
        public ParameterBindAttribute(string path)
        {
            Id = -1;
            Path = path;
        }

        public long Id { get; }

        public string Path { get; }

        public int Group { get; }

        /// <summary>
        /// Gets or sets a value indicating whether a device without the parameter still loads (the
        /// property then keeps its value).
        /// </summary>
        public bool IgnoreWhenNonExistent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the default check of the value is left out.
        /// </summary>
        public bool IgnoreDefaultVerifier { get; set; }

        /// <summary>
        /// Gets or sets the name of a bool property of the binding that tells, on load, whether the
        /// device has the parameter (with <see cref="IgnoreWhenNonExistent"/>).
        /// </summary>
        public string ExistPropertyName { get; set; }

        /// <summary>
        /// Gets or sets the value the property takes on load when the device lacks the parameter
        /// (with <see cref="IgnoreWhenNonExistent"/>); null leaves the property as it is.
        /// </summary>
        public object DefaultValue { get; set; }
    }
}
