using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase.Grid;

namespace CodeBase.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns each value of the enumeration type with its text, in declaration order; a value
        /// under several names comes once.
        /// </summary>
        public static List<KeyValuePair<object, string>> GetDescriptions(this Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Distinct()
                       .Select(value => new KeyValuePair<object, string>(value, DescriptionLocalizedAttribute.GetDescription(value)))
                       .ToList();
        }
    }
}
