using System;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// What the device description tells about a bound property: the name shown for it, its unit,
    /// default value and, for an enumeration, its values. Taken from the parameter (or
    /// sub-element) the property was last loaded from.
    /// </summary>
    public class PropertyDescription
    {
        internal PropertyDescription(PropertyInfo propertyInfo, IDataElement dataElement)
        {
            PropInfo = propertyInfo;
            VisibleName = dataElement.VisibleName;
            Unit = dataElement.Unit;
            DefaultValue = dataElement.DefaultValue;
            EnumerationValues = (dataElement as IEnumerationDataElement)?.EnumerationValues ?? new IEnumerationValue[0];
            MinValue = dataElement.MinValue;
            MaxValue = dataElement.MaxValue;
            SectionName = (dataElement as IParameter)?.Section?.Name;
        }

        public PropertyInfo PropInfo { get; }

        public string VisibleName { get; }

        public string Unit { get; }

        public string DefaultValue { get; }

        public bool IsEnumerationType
        {
            get { return EnumerationValues.Length > 0; }
        }

        public IEnumerationValue[] EnumerationValues { get; }

        /// <summary>The lowest value the description allows (null when it sets none).</summary>
        public string MinValue { get; }

        /// <summary>The highest value the description allows (null when it sets none).</summary>
        public string MaxValue { get; }

        /// <summary>The name of the bound property.</summary>
        public string PropertyName => PropInfo.Name;

        /// <summary>The id of the parameter the property is bound to; null for an entry of a parameter list.</summary>
        public long? ParameterId
        {
            get
            {
                var bind = (ParameterBindAttribute)PropInfo.GetCustomAttributes(typeof(ParameterBindAttribute), true).FirstOrDefault();
                return bind != null && bind.Id >= 0 ? bind.Id : (long?)null;
            }
        }

        /// <summary>The name of the section the parameter stands in; null for a sub-element or a parameter in none.</summary>
        public string SectionName { get; }
    }

    /// <summary>
    /// Names the sub-element of a parameter list entry that describes a property which is not
    /// bound itself (see <see cref="PropertyDescription"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PropertyDescriptionAttribute : Attribute
    {
        public string ParameterSubElementName { get; set; }
    }
}
