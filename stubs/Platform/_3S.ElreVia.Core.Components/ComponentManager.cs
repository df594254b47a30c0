// Stand-in for the host platform: the component manager that loads the plug-ins and creates their instances.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Components
{
    public partial class ComponentManager
    {
        public static ComponentManager Singleton { get; protected set; }

        public InstanceFactory InstanceFactory { get; } = new InstanceFactory();
    }

    public partial class InstanceFactory
    {
        private readonly Dictionary<Type, object> _systemInstances = new Dictionary<Type, object>();

        public bool IsSystemInstanceAvailable<T>()
        {
            return _systemInstances.ContainsKey(typeof(T));
        }

        public T GetSystemInstance<T>()
        {
            return (T)_systemInstances[typeof(T)];
        }
    }
}
