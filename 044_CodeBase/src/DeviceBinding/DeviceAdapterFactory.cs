using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core.Components;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// The system instance that makes the device adapters of the plug-ins, each over the binding
    /// types it is given.
    /// </summary>
    [TypeGuid("{3f0c8a52-7d14-4b6e-a9c1-5e2b7d9f4a63}")]
    [SystemInterface("DeviceBinding.IDeviceAdapterFactory")]
    public class DeviceAdapterFactory : global::DeviceBinding.IDeviceAdapterFactory
    {
        public global::DeviceBinding.IDeviceAdapter Create(IEnumerable<Type> deviceBindingTypes)
        {
            return new DeviceAdapter(deviceBindingTypes);
        }

        /// <summary>
        /// Returns the binding types of the assembly: the concrete device bindings that name their
        /// device.
        /// </summary>
        public IEnumerable<Type> ScanTypesFromAssembly(Assembly assembly)
        {
            return assembly.GetTypes()
                           .Where(type => !type.IsAbstract && typeof(IDeviceBinding).IsAssignableFrom(type)
                                          && type.GetCustomAttributes(typeof(DeviceBindAttribute), true).Length != 0)
                           .ToList();
        }
    }
}
