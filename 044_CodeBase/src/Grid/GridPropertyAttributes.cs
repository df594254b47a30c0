using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using CodeBase.DeviceBinding;

namespace CodeBase.Grid
{
    /// <summary>
    /// A property whose cell is read-only depending on the binding's values.
    /// </summary>
    public interface IReadOnlyPropertyAttribute
    {
        bool IsReadOnly(IDeviceBinding deviceBinding);
    }

    /// <summary>
    /// A property whose cell is shown grayed out depending on the binding's values.
    /// </summary>
    public interface IObfuscatedPropertyAttribute
    {
        bool IsObfuscated(IDeviceBinding deviceBinding);
    }

    /// <summary>
    /// An attribute that can leave its property out of the grid.
    /// </summary>
    public interface IIgnoreProperty
    {
        bool IsIgnoreProperty { get; }
    }

    /// <summary>
    /// Marks a property whose column the user cannot edit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ReadOnlyPropertyAttribute : Attribute, IReadOnlyPropertyAttribute
    {
        public bool IsReadOnly(IDeviceBinding deviceBinding)
        {
            return true;
        }
    }

    /// <summary>
    /// The number of lines a list property may hold.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MaximumElementsAttribute : Attribute
    {
        public MaximumElementsAttribute(int maximumElements)
        {
            MaximumElements = maximumElements;
        }

        public int MaximumElements { get; }
    }

    /// <summary>
    /// The column header of a property, read from a resource class by key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class DisplayNameLocalizedAttribute : Attribute
    {
        private readonly Type _resourceType;
        private readonly string _key;

        public DisplayNameLocalizedAttribute(Type resourceType, string key)
        {
            _resourceType = resourceType;
            _key = key;
        }

        public string DisplayName
        {
            get { return Localized.GetString(_resourceType, _key); }
        }
    }

    /// <summary>
    /// The text shown for an enumeration value, read from a resource class by key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class DescriptionLocalizedAttribute : Attribute
    {
        private readonly Type _resourceType;
        private readonly string _key;

        public DescriptionLocalizedAttribute(Type resourceType, string key)
        {
            _resourceType = resourceType;
            _key = key;
        }

        public string Description
        {
            get { return Localized.GetString(_resourceType, _key); }
        }

        /// <summary>
        /// Returns the text of the enumeration value, or its name when it has none. Of the names a
        /// value has, the one that carries a text gives it.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                                   .Where(f => Equals(f.GetValue(null), value))
                                   .OrderByDescending(f => f.IsDefined(typeof(DescriptionLocalizedAttribute), false)).FirstOrDefault();
            var attribute = (DescriptionLocalizedAttribute)field?.GetCustomAttributes(typeof(DescriptionLocalizedAttribute), false).FirstOrDefault();
            return attribute != null ? attribute.Description : value.ToString();
        }
    }

    internal static class Localized
    {
        /// <summary>
        /// Reads the key through the resource class's ResourceManager property.
        /// </summary>
        public static string GetString(Type resourceType, string key)
        {
            var resourceManager = (ResourceManager)resourceType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null, null);
            return resourceManager.GetString(key) ?? key;
        }
    }
}
