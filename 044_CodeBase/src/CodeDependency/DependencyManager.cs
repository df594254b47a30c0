using System;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Components;

namespace CodeDependency
{
    /// <summary>
    /// Makes dependency bags whose providers the host's component model fills.
    /// </summary>
    public static class DependencyManager
    {
        /// <summary>
        /// Gets a bag that is made and filled when it is first read.
        /// </summary>
        public static ILazy<T> Create<T>()
        {
            return new LazyBag<T>();
        }

        /// <summary>
        /// Gets the plug-in class registered under the type GUID.
        /// </summary>
        public static Type GetPlugInType(Guid typeGuid)
        {
            return ComponentManager.Singleton.PlugInCache.GetType(typeGuid);
        }

        private sealed class LazyBag<T> : ILazy<T>
        {
            private readonly Lazy<T> bag = new Lazy<T>(() =>
            {
                var value = (T)Activator.CreateInstance(typeof(T), true);
                ComponentModel.Singleton.InjectDependencies(value, typeof(T));
                return value;
            });

            public T Value => bag.Value;
        }
    }
}
