using System;
using System.Collections.Generic;
using System.Linq;

namespace DependencyInjection
{
	/// <summary>
	/// One scope of the container: scoped services live as long as it, singletons come from the
	/// container, transient ones are built on every resolve.
	/// </summary>
	internal class ServiceScope : IServiceRepository
	{
		private readonly ServiceContainer container;
		private readonly Dictionary<ServiceRegistration, object> scopedInstances = new Dictionary<ServiceRegistration, object>();
		private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

		public ServiceScope(ServiceContainer container)
		{
			this.container = container;
			instances[typeof(IServiceRepository)] = this;
		}

		/// <summary>
		/// Makes an object of this scope, such as the reference of a referenced scope, resolvable.
		/// </summary>
		public void AddInstance(Type service, object instance) => instances[service] = instance;

		public T GetService<T>() => (T)GetService(typeof(T));

		/// <summary>
		/// An array, IEnumerable or IReadOnlyList of T gives every registration of T in order; a
		/// plain T gives the last one registered. A type with no registration throws.
		/// </summary>
		public object GetService(Type service)
		{
			if (instances.TryGetValue(service, out var instance))
				return instance;

			var elementType = GetElementType(service);
			if (elementType != null)
			{
				var all = container.GetRegistrations(elementType);
				var array = Array.CreateInstance(elementType, all.Count);
				for (var i = 0; i < all.Count; i++)
					array.SetValue(Resolve(all[i]), i);
				return array;
			}

			var registration = container.GetRegistrations(service).LastOrDefault();
			if (registration == null)
				throw new InvalidOperationException($"No service is registered for {service.FullName}.");
			return Resolve(registration);
		}

		/// <summary>
		/// Builds an implementation through its widest public constructor, resolving each
		/// parameter in this scope.
		/// </summary>
		public object Construct(Type implementation)
		{
			var constructor = implementation.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
			var arguments = constructor.GetParameters().Select(p => GetService(p.ParameterType)).ToArray();
			return constructor.Invoke(arguments);
		}

		private object Resolve(ServiceRegistration registration)
		{
			switch (registration.Lifetime)
			{
				case ServiceLifetime.Singleton:
					lock (container.Singletons)
						return GetOrCreate(container.Singletons, registration);
				case ServiceLifetime.Scoped:
					return GetOrCreate(scopedInstances, registration);
				default:
					return registration.Create(this);
			}
		}

		private object GetOrCreate(Dictionary<ServiceRegistration, object> cache, ServiceRegistration registration)
		{
			if (!cache.TryGetValue(registration, out var instance))
				cache[registration] = instance = registration.Create(this);
			return instance;
		}

		private static Type GetElementType(Type service)
		{
			if (service.IsArray)
				return service.GetElementType();
			if (service.IsGenericType && service.GetGenericTypeDefinition() is var definition
				&& (definition == typeof(IEnumerable<>) || definition == typeof(IReadOnlyList<>) || definition == typeof(IReadOnlyCollection<>)))
				return service.GetGenericArguments()[0];
			return null;
		}
	}
}
