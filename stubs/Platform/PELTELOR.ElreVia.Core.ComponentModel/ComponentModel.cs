// Stand-in for the host platform: the component model. It fills the provider properties of an injectable
// object from the component manager: system instances and the registered classes of the plug-ins and of the
// platform, found by interface or type GUID. Providers resolve when they are first read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.Core.ComponentModel
{
    public class ComponentModel
    {
        private readonly Dictionary<Type, object> _shared = new Dictionary<Type, object>();
        private readonly Dictionary<Guid, object> _sharedByGuid = new Dictionary<Guid, object>();

        public static ComponentModel Singleton { get; } = new ComponentModel();

        private Views.IWinFormWrapper _frameForm;

        /// <summary>The frame's main window handed to [InjectFrameForm] providers; in a joined host, the _3S engine's frame.</summary>
        public Views.IWinFormWrapper FrameForm
        {
            get
            {
                _3S.ElreVia.Core.IEngine engine = null;
                if (_frameForm == null)
                    ComponentManager.Singleton?.Host?.InstanceFactory.TryGetSystemInstance(out engine);
                return _frameForm ?? (engine == null ? null : _3S.ElreVia.Core.SystemInstances.FrameForm as Views.IWinFormWrapper);
            }
            set { _frameForm = value; }
        }

        public void InjectDependencies(IDependencyInjectable target, Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                InjectAttribute inject = (InjectAttribute)property.GetCustomAttributes(typeof(InjectAttribute), true).FirstOrDefault();
                if (inject == null)
                    continue;
                object provider;
                if (inject is InjectFrameFormAttribute)
                    provider = new FrameFormProxy(this);
                else if (inject is InjectActiveProfileAttribute)
                    provider = new ProfileInformation();
                else if (inject is InjectSpecificTypeInformationAttribute info)
                    provider = new SpecificTypeInformation(info.TypeGuid);
                else
                {
                    Type valueType = property.PropertyType.GetGenericArguments()[0];
                    Type providerType = property.PropertyType.GetGenericTypeDefinition();
                    Guid? typeGuid = (inject as InjectSpecificInstanceAttribute)?.TypeGuid;
                    Type implementation = typeof(Provider<>).MakeGenericType(valueType);
                    provider = Activator.CreateInstance(implementation, this, typeGuid, inject is InjectMultipleInstancesAttribute);
                }
                property.SetValue(target, provider);
            }
            target.InjectionComplete();
        }

        private IEnumerable<Type> Candidates(Type valueType, Guid? typeGuid)
        {
            ComponentManager manager = ComponentManager.Singleton;
            if (typeGuid.HasValue)
            {
                Type type = manager?.GetType(typeGuid.Value);
                return type == null ? Enumerable.Empty<Type>() : new[] { type };
            }
            IEnumerable<Type> types = manager == null ? Enumerable.Empty<Type>() : manager.GetTypeGuids().Select(manager.GetType);
            return types.Concat(typeof(ComponentModel).Assembly.GetTypes())
                .Where(t => valueType.IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).Distinct();
        }

        internal object Resolve(Type valueType, Guid? typeGuid, bool bShared)
        {
            object instance = ComponentManager.Singleton?.GetSystemInstance(valueType);
            if (instance == null && valueType.IsInstanceOfType(SystemInstances.Engine))
                instance = SystemInstances.Engine;
            if (instance != null && !typeGuid.HasValue)
                return instance;
            if (bShared && typeGuid.HasValue && _sharedByGuid.TryGetValue(typeGuid.Value, out instance))
                return instance;
            if (bShared && !typeGuid.HasValue && _shared.TryGetValue(valueType, out instance))
                return instance;
            Type type = Candidates(valueType, typeGuid).FirstOrDefault();
            if (type == null)
                return null;
            // a shared instance is one per class, whichever of its interfaces is asked for
            if (!bShared || typeGuid.HasValue || !_shared.TryGetValue(type, out instance))
                instance = Activator.CreateInstance(type);
            if (bShared && typeGuid.HasValue)
                _sharedByGuid[typeGuid.Value] = instance;
            else if (bShared)
                _shared[valueType] = _shared[type] = instance;
            return instance;
        }

        internal IEnumerable<object> CreateAll(Type valueType)
        {
            return Candidates(valueType, null).Select(Activator.CreateInstance);
        }

        internal IEnumerable<object> ResolveAll(Type valueType)
        {
            foreach (Type type in Candidates(valueType, null))
            {
                object instance;
                if (!_shared.TryGetValue(type, out instance))
                    _shared[type] = instance = Activator.CreateInstance(type);
                yield return instance;
            }
        }

        private class Provider<T> : ISharedSingleInstanceProvider<T>, ISingleInstanceProvider<T>, ISharedMultipleInstancesProvider<T>, IAnyInstanceProvider<T>, IMultipleInstancesProvider<T>
        {
            private readonly ComponentModel _model;
            private readonly Guid? _typeGuid;

            public Provider(ComponentModel model, Guid? typeGuid, bool bMultiple)
            {
                _model = model;
                _typeGuid = typeGuid;
            }

            public T Value => (T)_model.Resolve(typeof(T), _typeGuid, true);

            public T Create() => (T)_model.Resolve(typeof(T), _typeGuid, false);

            public IEnumerable<T> Values => _model.ResolveAll(typeof(T)).Cast<T>().ToList();

            IEnumerable<T> IMultipleInstancesProvider<T>.Create() => _model.CreateAll(typeof(T)).Cast<T>().ToList();

            public T TryCreate(Guid typeGuid) => _model.Resolve(typeof(T), typeGuid, false) is T instance ? instance : default(T);
        }

        private class FrameFormProxy : IWinFormWrapperProxy
        {
            private readonly ComponentModel _model;

            public FrameFormProxy(ComponentModel model)
            {
                _model = model;
            }

            public Views.IWinFormWrapper FrameForm => _model.FrameForm;
        }
    
        /// <summary>The active profile of the component manager, read when asked.</summary>
        private class ProfileInformation : IProfileInformation
        {
            public string ProfileName => ComponentManager.Singleton?.ActiveProfileName;
        }
    
        /// <summary>The type registered under the GUID, looked up when read.</summary>
        private class SpecificTypeInformation : ISpecificTypeInformation
        {
            public SpecificTypeInformation(Guid typeGuid)
            {
                TypeGuid = typeGuid;
            }

            public Guid TypeGuid { get; }

            public Type Type => ComponentManager.Singleton?.GetType(TypeGuid);
        }
    }
}
