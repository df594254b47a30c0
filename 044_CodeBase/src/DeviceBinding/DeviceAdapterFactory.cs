/*
 * Creates device adapters bound to the given binding classes and uses them to load typed bindings
 * from a stored object. ScanTypesFromAssembly finds the candidate classes, and LoadBindings builds
 * an adapter for a single type and filters its results. The header lookup reads a connector's host
 * parameter set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace CodeBase.DeviceBinding
{
    /// <summary>Makes device adapters over binding types, and finds the binding types of an assembly.</summary>
    [TypeGuid("{9D2F6A41-3B7E-4C85-A0D1-5E8C2B7F4A63}")]
    [SystemInterface("DeviceBinding.IDeviceAdapterFactory")]
    public class DeviceAdapterFactory : global::DeviceBinding.IDeviceAdapterFactory
    {
        public global::DeviceBinding.IDeviceAdapter Create(IEnumerable<Type> deviceBindingTypes)
        {
            return new DeviceAdapter(deviceBindingTypes);
        }

        public global::DeviceBinding.IDeviceAdapter Create(params Type[] deviceBindingTypes)
        {
            // The cast selects the IEnumerable overload. Without it, the Type[] argument would
            // bind to this method again and it would recurse forever.
            return Create((IEnumerable<Type>)deviceBindingTypes);
        }

        public global::DeviceBinding.IDeviceAdapter Create()
        {
            return new DeviceAdapter();
        }

        /// <summary>The classes of the assembly that bind a device (they carry a DeviceBind attribute).</summary>
        public IEnumerable<Type> ScanTypesFromAssembly(Assembly assembly)
        {
            // GetTypes runs at once and may throw ReflectionTypeLoadException, while the filter is
            // deferred until the result is enumerated. The attribute search includes inherited
            // attributes.
            return assembly.GetTypes().Where(type => type.IsClass && !type.IsAbstract && typeof(IDeviceBinding).IsAssignableFrom(type)
                                                     && type.GetCustomAttributes(typeof(DeviceBindAttribute), true).Length > 0);
        }

        public IEnumerable<T> LoadBindings<T>(IMetaObjectStub stub)
            where T : IDeviceBinding
        {
            return Create(new[] { typeof(T) }).LoadDevicesFrom(stub).OfType<T>();
        }

        public T LoadFirstBinding<T>(IMetaObjectStub stub)
            where T : class, IDeviceBinding
        {
            // Returns null when the stub holds no binding of T.
            return LoadBindings<T>(stub).FirstOrDefault();
        }

        public ParameterBinding.IParametersListHeader GetParametersListHeader(_3S.ElreVia.DeviceObject.IConnector connector, long headerParameterId)
        {
            // A null connector gives null instead of an exception.
            return connector == null ? null : ParameterBinding.ParametersListHeader.Read(connector.HostParameterSet, headerParameterId);
        }
    }
}
