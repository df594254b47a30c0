using System;
using _3S.ElreVia.Core;
using CodeBase.Grid;

namespace CodeBase.ObjectBinding
{
    /// <summary>
    /// Leaves its property out of the grid when the OEM customization's boolean key says so; the
    /// given value stands when the key is not set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class OemIgnorePropertyAttribute : Attribute, IIgnoreProperty
    {
        public OemIgnorePropertyAttribute(string section, string key, bool defaultValue)
        {
            Section = section;
            Key = key;
            DefaultValue = defaultValue;
        }

        public string Section { get; }

        public string Key { get; }

        public bool DefaultValue { get; }

        public bool IsIgnoreProperty
        {
            get
            {
                IOEMCustomization customization = ((IEngine3)SystemInstances.Engine).OEMCustomization;
                return customization.HasValue(Section, Key) ? Convert.ToBoolean(customization.GetValue(Section, Key), System.Globalization.CultureInfo.InvariantCulture) : DefaultValue;
            }
        }
    }
}
