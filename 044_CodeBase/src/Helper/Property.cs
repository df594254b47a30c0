using System;
using System.Linq.Expressions;

namespace CodeBase.Helper
{
    /// <summary>
    /// The names of properties as the messages show them.
    /// </summary>
    public static class Property
    {
        /// <summary>
        /// The name of the property the expression reads, as Address for () => mapping.Address.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            return ((MemberExpression)propertyExpression.Body).Member.Name;
        }
    }
}
