// Stand-in for the host platform: the type GUID a class is registered under.
using System;

namespace PELTELOR.ElreVia.Core.Components
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class TypeGuidAttribute : Attribute
    {
        public TypeGuidAttribute(string guid)
        {
            Guid = new Guid(guid);
        }

        public Guid Guid { get; }

        public static TypeGuidAttribute FromObject(object obj)
        {
            return FromType(obj.GetType());
        }

        public static TypeGuidAttribute FromType(Type type)
        {
            return (TypeGuidAttribute)GetCustomAttribute(type, typeof(TypeGuidAttribute), false);
        }
    }
}
