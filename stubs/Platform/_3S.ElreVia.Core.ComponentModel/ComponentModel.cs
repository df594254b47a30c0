// Stand-in for the host platform: the component model that fills a dependency bag's provider
// properties. A provider hands out the system instance the component manager holds for its type.
using System;
using System.Reflection;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.ComponentModel
{
    public class ComponentModel
    {
        public static ComponentModel Singleton { get; } = new ComponentModel();

        public void InjectDependencies(object target, Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (property.GetCustomAttribute<InjectSingleInstanceAttribute>() == null || !property.PropertyType.IsGenericType)
                {
                    continue;
                }

                Type providerType = typeof(SingleInstanceProvider<>).MakeGenericType(property.PropertyType.GetGenericArguments()[0]);
                property.SetValue(target, Activator.CreateInstance(providerType));
            }

            (target as IDependencyInjectable)?.InjectionComplete();
        }

        private sealed class SingleInstanceProvider<T> : ISingleInstanceProvider<T>, ISharedSingleInstanceProvider<T>
        {
            public T Value
            {
                get { return ComponentManager.Singleton.InstanceFactory.GetSystemInstance<T>(); }
            }

            public T Create()
            {
                return Value;
            }
        }
    }
}
