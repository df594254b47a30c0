// Stand-in for the host platform: fills a dependency bag's provider properties from the component manager's index.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Core.ComponentModel
{
    public class ComponentModel
    {
        private readonly Dictionary<Guid, object> _sharedInstances = new Dictionary<Guid, object>();

        public static ComponentModel Singleton { get; } = new ComponentModel();

        /// <summary>
        /// Sets each property of the type that carries an Inject attribute, then calls
        /// InjectionComplete. Providers look their classes up when read, so a missing class that
        /// is not optional fails where it is asked for.
        /// </summary>
        public void InjectDependencies(object target, Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (PropertyInfo property in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var attribute = property.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        property.SetValue(target, CreateProvider(property.PropertyType, attribute));
                    }
                }
            }
            (target as IDependencyInjectable)?.InjectionComplete();
        }

        private object CreateProvider(Type propertyType, InjectAttribute attribute)
        {
            switch (attribute)
            {
                case InjectFrameFormAttribute _:
                    return new FrameFormProxy();
                case InjectActiveProfileAttribute _:
                    return ComponentManager.Singleton?.ActiveProfile;
                case InjectSpecificTypeInformationAttribute info:
                    return new SpecificTypeInformation(info.TypeGuid);
            }
            Type item = propertyType.GetGenericArguments()[0];
            Type providerType = typeof(Provider<>).MakeGenericType(item);
            return Activator.CreateInstance(providerType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this, attribute }, null);
        }

        private static PlugInCache Cache => ComponentManager.Singleton.PlugInCache;

        private object Shared(Guid typeGuid)
        {
            object instance;
            if (!_sharedInstances.TryGetValue(typeGuid, out instance))
            {
                Type type = Cache.GetType(typeGuid);
                instance = ComponentManager.Singleton.InstanceFactory.SystemInstances.FirstOrDefault(s => s.GetType() == type)
                    ?? ComponentManager.Singleton.InstanceFactory.CreateInstance(typeGuid);
                _sharedInstances[typeGuid] = instance;
            }
            return instance;
        }

        private sealed class Provider<T> : ISharedSingleInstanceProvider<T>, ISingleInstanceProvider<T>,
            ISharedMultipleInstancesProvider<T>, IMultipleInstancesProvider<T>, IAnyInstanceProvider<T>
        {
            private readonly ComponentModel _model;
            private readonly InjectAttribute _attribute;

            internal Provider(ComponentModel model, InjectAttribute attribute)
            {
                _model = model;
                _attribute = attribute;
            }

            public IEnumerable<Guid> TypeGuids => Cache.GetTypesFast(typeof(T).FullName);

            T ISharedSingleInstanceProvider<T>.Value
            {
                get
                {
                    if (_attribute is InjectSingleInstanceAttribute && ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out T system))
                    {
                        return system;
                    }
                    Guid? guid = SingleGuid();
                    return guid == null ? default(T) : (T)_model.Shared(guid.Value);
                }
            }

            T ISingleInstanceProvider<T>.Create()
            {
                Guid? guid = SingleGuid();
                return guid == null ? default(T) : (T)ComponentManager.Singleton.InstanceFactory.CreateInstance(guid.Value);
            }

            IEnumerable<T> ISharedMultipleInstancesProvider<T>.Value => TypeGuids.Select(g => (T)_model.Shared(g)).ToList();

            IEnumerable<T> IMultipleInstancesProvider<T>.Create() => TypeGuids.Select(g => (T)ComponentManager.Singleton.InstanceFactory.CreateInstance(g)).ToList();

            public T TryCreate(Guid typeGuid)
            {
                return ComponentManager.Singleton.InstanceFactory.TryCreateInstance(typeGuid, out T instance) ? instance : default(T);
            }

            Guid ISingleInstanceProvider<T>.TypeGuid => SingleGuid() ?? Guid.Empty;

            private Guid? SingleGuid()
            {
                Guid? guid = _attribute is InjectSpecificInstanceAttribute specific
                    ? (Cache.GetType(specific.TypeGuid) != null ? specific.TypeGuid : (Guid?)null)
                    : TypeGuids.Select(g => (Guid?)g).FirstOrDefault();
                if (guid == null && !_attribute.Optional)
                {
                    throw new InvalidOperationException("No registered class provides " + typeof(T).FullName + ".");
                }
                return guid;
            }
        }

        private sealed class SpecificTypeInformation : ISpecificTypeInformation
        {
            internal SpecificTypeInformation(Guid typeGuid)
            {
                TypeGuid = typeGuid;
            }

            public Guid TypeGuid { get; }

            public Type Type => Cache.GetType(TypeGuid);
        }

        private sealed class FrameFormProxy : IWinFormWrapperProxy
        {
            public IWinFormWrapper FrameForm =>
                ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out IEngine _) ? SystemInstances.FrameForm : null;
        }
    }
}
