using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Finds the device binding types of an assembly: the classes that bind a device.
    /// </summary>
    public static class DeviceBindingScan
    {
        public static IEnumerable<Type> GetTypesFromAssembly(Assembly assembly)
        {
            return assembly.GetTypes()
                           .Where(type => type.IsClass && !type.IsAbstract && typeof(IDeviceBinding).IsAssignableFrom(type)
                                          && type.GetCustomAttributes(typeof(DeviceBindAttribute), true).Any())
                           .ToList();
        }
    }
}
