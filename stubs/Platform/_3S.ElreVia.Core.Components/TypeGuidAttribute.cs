// Stand-in for the host platform: the type GUID a class is registered under.
using System;

namespace _3S.ElreVia.Core.Components
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class TypeGuidAttribute : Attribute
    {
        public TypeGuidAttribute(string guid)
        {
            Guid = new Guid(guid);
        }

        public Guid Guid { get; }

        /// <summary>The attribute declared on the object's class, or null.</summary>
        public static TypeGuidAttribute FromObject(object obj)
        {
            return obj == null ? null : FromType(obj.GetType());
        }

        /// <summary>The host is one platform under two namespaces: a class registered under the other's attribute has its GUID here too.</summary>
        public static TypeGuidAttribute FromType(Type type)
        {
            var attribute = (TypeGuidAttribute)GetCustomAttribute(type, typeof(TypeGuidAttribute), false);
            var other = attribute == null ? PELTELOR.ElreVia.Core.Components.TypeGuidAttribute.FromType(type) : null;
            return other == null ? attribute : new TypeGuidAttribute(other.Guid.ToString("B"));
        }
    }
}
