// Stand-in for the host platform: creates the registered classes by type GUID and holds the system instances.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core.Components
{
    public partial class InstanceFactory
    {
        private readonly ComponentManager _componentManager;
        private readonly List<KeyValuePair<string, object>> _systemInstances = new List<KeyValuePair<string, object>>();

        public InstanceFactory(ComponentManager componentManager)
        {
            _componentManager = componentManager;
        }

        public event EventHandler SystemInstanceCreated;

        public IEnumerable<object> SystemInstances => _systemInstances.Select(s => s.Value).ToList();

        public object CreateInstance(Guid typeGuid)
        {
            Type type = _componentManager.PlugInCache.GetType(typeGuid);
            if (type == null)
            {
                throw new ArgumentException("No class is registered under type GUID " + typeGuid.ToString("B") + ".", nameof(typeGuid));
            }
            return Activator.CreateInstance(type, true);
        }

        public T CreateInstance<T>(Guid typeGuid)
        {
            return (T)CreateInstance(typeGuid);
        }

        public bool TryCreateInstance<T>(Guid typeGuid, out T instance)
        {
            Type type = _componentManager.PlugInCache.GetType(typeGuid);
            if (type == null || !typeof(T).IsAssignableFrom(type))
            {
                instance = default(T);
                return false;
            }
            instance = (T)Activator.CreateInstance(type, true);
            return true;
        }

        /// <summary>
        /// Creates one instance of each class marked [SystemInterface], the platform's own first,
        /// then tells those that ask for it that all exist.
        /// </summary>
        internal void CreateSystemInstances(CreateSystemInstancesCallback callback)
        {
            var entries = _componentManager.PlugInCache.SystemInterfaces
                .OrderBy(e => e.Value.Assembly == typeof(InstanceFactory).Assembly ? 0 : 1)
                .ToList();
            for (int i = 0; i < entries.Count; i++)
            {
                Guid typeGuid = _componentManager.PlugInCache.GetAllTypesFast()
                    .First(g => _componentManager.PlugInCache.GetType(g) == entries[i].Value);
                callback?.Invoke(_componentManager.PlugInCache.GetPlugInName(typeGuid), typeGuid, i, entries.Count);
                if (_systemInstances.Any(s => s.Key == entries[i].Key))
                {
                    continue;
                }
                object instance;
                try
                {
                    instance = Activator.CreateInstance(entries[i].Value, true);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("System instance {0} could not be created: {1}", entries[i].Key, (e.InnerException ?? e).Message);
                    continue;
                }
                _systemInstances.Add(new KeyValuePair<string, object>(entries[i].Key, instance));
                SystemInstanceCreated?.Invoke(this, EventArgs.Empty);
            }
            foreach (var instance in _systemInstances.Select(s => s.Value).OfType<ISystemInstanceRequiresInitialization>().ToList())
            {
                instance.OnAllSystemInstancesAvailable();
            }
        }

        public bool TryGetSystemInstance<T>(out T instance)
        {
            string name = typeof(T).FullName;
            object found = _systemInstances.Where(s => s.Key == name).Select(s => s.Value).FirstOrDefault()
                ?? _systemInstances.Select(s => s.Value).FirstOrDefault(s => s is T);
            instance = found is T t ? t : default(T);
            return found is T;
        }

        public bool IsSystemInstanceAvailable<T>()
        {
            return TryGetSystemInstance(out T _);
        }

        public T GetSystemInstance<T>()
        {
            if (!TryGetSystemInstance(out T instance))
            {
                throw new InvalidOperationException("No system instance implements " + typeof(T).FullName + ".");
            }
            return instance;
        }
    }
}
