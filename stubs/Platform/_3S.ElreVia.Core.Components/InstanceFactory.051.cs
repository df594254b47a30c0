// Stand-in for the host platform: the instance factory's creation that gives null when no class of
// the type is registered (used by 051).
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
    }
}
