// Stand-in for the host platform: the instance factory's creation that gives null when no class of
// the type is registered, the creation with arguments and the system instance of a type, or null (used by 051).
using System;

namespace _3S.ElreVia.Core.Components
{
    public partial class InstanceFactory
    {
        /// <summary>A new instance of the class registered under the guid, made with the arguments; null if none is registered.</summary>
        public T TryCreateInstance<T>(Guid typeGuid, object[] args)
            where T : class
        {
            Type type = _componentManager.PlugInCache.GetType(typeGuid);
            if (type == null || !typeof(T).IsAssignableFrom(type))
            {
                return null;
            }
            return (T)(args == null ? Activator.CreateInstance(type, true) : Activator.CreateInstance(type, args));
        }

        /// <summary>A new instance of the class registered under the guid, made with the arguments (none when null).</summary>
        public T CreateInstance<T>(Guid typeGuid, object[] args)
        {
            if (args == null)
            {
                return CreateInstance<T>(typeGuid);
            }
            Type type = _componentManager.PlugInCache.GetType(typeGuid);
            if (type == null)
            {
                throw new ArgumentException("No class is registered under type GUID " + typeGuid.ToString("B") + ".", nameof(typeGuid));
            }
            return (T)Activator.CreateInstance(type, args);
        }

        /// <summary>The system instance of the type; null (the default) when none is there.</summary>
        public T TryGetSystemInstance<T>()
        {
            TryGetSystemInstance(out T instance);
            return instance;
        }
    }
}
