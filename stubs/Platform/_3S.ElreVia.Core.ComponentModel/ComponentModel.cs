// Stand-in for the host platform: fills a bag's provider properties with the registered classes\n// ([TypeGuid]) that implement each provider's type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.ComponentModel
{
    public class ComponentModel
    {
        public static ComponentModel Singleton { get; } = new ComponentModel();

        public void InjectDependencies(object target, Type type)
        {
            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var single = property.GetCustomAttribute<InjectSingleInstanceAttribute>();
                var multiple = property.GetCustomAttribute<InjectMultipleInstancesAttribute>();
                if (single == null && multiple == null)
                    continue;
                var serviceType = property.PropertyType.GetGenericArguments()[0];
                var implementations = FindImplementations(serviceType);
                if (implementations.Count == 0 && !(single?.Optional ?? multiple.Optional))
                    throw new InvalidOperationException("No class implements " + serviceType.FullName + ", which " + type.FullName + "." + property.Name + " needs.");
                var providerType = multiple != null ? typeof(MultipleInstancesProvider<>) : single.Shared ? typeof(SharedSingleInstanceProvider<>) : typeof(SingleInstanceProvider<>);
                var provider = Activator.CreateInstance(providerType.MakeGenericType(serviceType), new object[] { implementations });
                property.SetValue(target, provider);
            }
            (target as IDependencyInjectable)?.InjectionComplete();
        }

        /// <summary>
        /// Each registered class that implements the type.
        /// </summary>
        private static List<Func<object>> FindImplementations(Type serviceType)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(GetTypes)
                .Where(t => t.IsClass && !t.IsAbstract && serviceType.IsAssignableFrom(t) && t.GetCustomAttribute<TypeGuidAttribute>() != null)
                .Select(t => (Func<object>)(() => Activator.CreateInstance(t, true)))
                .ToList();
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private class SharedSingleInstanceProvider<T> : ISharedSingleInstanceProvider<T>
        {
            private readonly Lazy<T> value;

            public SharedSingleInstanceProvider(List<Func<object>> implementations)
            {
                value = new Lazy<T>(() => implementations.Count == 0 ? default(T) : (T)implementations[0]());
            }

            public T Value => value.Value;
        }

        private class SingleInstanceProvider<T> : ISingleInstanceProvider<T>
        {
            private readonly List<Func<object>> implementations;

            public SingleInstanceProvider(List<Func<object>> implementations)
            {
                this.implementations = implementations;
            }

            public T Create() => implementations.Count == 0 ? default(T) : (T)implementations[0]();
        }

        private class MultipleInstancesProvider<T> : IMultipleInstancesProvider<T>
        {
            private readonly List<Func<object>> implementations;

            public MultipleInstancesProvider(List<Func<object>> implementations)
            {
                this.implementations = implementations;
            }

            public IEnumerable<T> Create() => implementations.Select(create => (T)create()).ToList();
        }
    }
}
