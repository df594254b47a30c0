// Stand-in for the host platform: reflection helpers of the utilities.
using System;
using System.Linq;

namespace PELTELOR.ElreVia.Utilities
{
    public static class ReflectionHelper
    {
        /// <summary>Whether the type implements an interface of that full name.</summary>
        public static bool CheckImplementsInterface(Type type, string stInterfaceFullName)
        {
            return type != null && type.GetInterfaces().Any(i => i.FullName == stInterfaceFullName);
        }

        /// <summary>Whether the object's type implements an interface of that full name.</summary>
        public static bool CheckImplementsInterface(object obj, string stInterfaceFullName)
        {
            return obj != null && CheckImplementsInterface(obj.GetType(), stInterfaceFullName);
        }
    }
}
