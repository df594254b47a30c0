/*
 * Holds service registrations and the singletons built from them. During construction the
 * container hands itself to every initializer, which registers through the three lifetime
 * builders; these store a factory per service type through Register. Scopes made by CreateScope
 * later look registrations up with GetRegistrations and keep singletons in Singletons. The root
 * container is built once, lazily, from every initializer known.
 */
using System;
using System.Collections.Generic;

namespace DependencyInjection
{
	/// <summary>
	/// The product's service container: the registrations every initializer made, and the
	/// singletons built from them. Scopes resolve through it.
	/// </summary>
	internal class ServiceContainer : IServiceBuilder
	{
		/// <summary>
		/// Built on first use from every initializer the component model knows.
		/// </summary>
		public static ServiceContainer Root => LazyRoot.Value;

		/// <summary>
		/// Lazy's default mode builds the root only once, even if several threads ask for it first.
		/// </summary>
		private static readonly Lazy<ServiceContainer> LazyRoot = new Lazy<ServiceContainer>(() => new ServiceContainer(AP.Deps.ServiceInitializers));

		/// <summary>
		/// One list per service type, in registration order; registering a type again appends to
		/// the list instead of replacing the earlier entry.
		/// </summary>
		private readonly Dictionary<Type, List<ServiceRegistration>> registrations = new Dictionary<Type, List<ServiceRegistration>>();

		/// <summary>
		/// Keyed by the registration object itself, and ServiceRegistration defines no equality of
		/// its own, so each registration holds its own singleton even when two share a service
		/// type.
		/// </summary>
		internal readonly Dictionary<ServiceRegistration, object> Singletons = new Dictionary<ServiceRegistration, object>();

		public ServiceContainer(IEnumerable<IServiceInitializer> initializers)
		{
			// The builders must exist before the initializers run, since the initializers register
			// through them.
			SingletonServices = new ServiceCollectionBuilder(this, ServiceLifetime.Singleton);
			ScopedServices = new ServiceCollectionBuilder(this, ServiceLifetime.Scoped);
			TransientServices = new ServiceCollectionBuilder(this, ServiceLifetime.Transient);
			foreach (var initializer in initializers)
				initializer.Initialize(this);
		}

		public IServiceCollectionBuilder SingletonServices { get; }

		public IServiceCollectionBuilder ScopedServices { get; }

		public IServiceCollectionBuilder TransientServices { get; }

		public ServiceScope CreateScope() => new ServiceScope(this);

		internal void Register(Type service, ServiceLifetime lifetime, Func<ServiceScope, object> create)
		{
			if (!registrations.TryGetValue(service, out var list))
				registrations[service] = list = new List<ServiceRegistration>();
			list.Add(new ServiceRegistration(lifetime, create));
		}

		internal IReadOnlyList<ServiceRegistration> GetRegistrations(Type service)
		{
			// An unregistered type gives an empty list, never null.
			return registrations.TryGetValue(service, out var list) ? list : (IReadOnlyList<ServiceRegistration>)Array.Empty<ServiceRegistration>();
		}
	}

	internal enum ServiceLifetime
	{
		Singleton,
		Scoped,
		Transient,
	}

	internal class ServiceRegistration
	{
		public ServiceRegistration(ServiceLifetime lifetime, Func<ServiceScope, object> create)
		{
			Lifetime = lifetime;
			Create = create;
		}

		public ServiceLifetime Lifetime { get; }

		public Func<ServiceScope, object> Create { get; }
	}

	internal class ServiceCollectionBuilder : IServiceCollectionBuilder
	{
		private readonly ServiceContainer container;
		private readonly ServiceLifetime lifetime;

		public ServiceCollectionBuilder(ServiceContainer container, ServiceLifetime lifetime)
		{
			this.container = container;
			this.lifetime = lifetime;
		}

		public IServiceCollectionBuilder Add<TService, TImplementation>()
			where TImplementation : class, TService
		{
			// The implementation type lives only in the closure; each call of the factory asks the
			// scope to construct it.
			container.Register(typeof(TService), lifetime, scope => scope.Construct(typeof(TImplementation)));
			return this;
		}

		public IServiceCollectionBuilder Add<TService>(Func<IServiceRepository, TService> factory)
		{
			// The scope is passed as the IServiceRepository the factory expects.
			container.Register(typeof(TService), lifetime, scope => factory(scope));
			return this;
		}

		public IServiceAsBuilder<TService> AddAs<TService>() => new ServiceAsBuilder<TService>(this);

		private class ServiceAsBuilder<TService> : IServiceAsBuilder<TService>
		{
			private readonly ServiceCollectionBuilder builder;

			public ServiceAsBuilder(ServiceCollectionBuilder builder)
			{
				this.builder = builder;
			}

			/// <summary>
			/// Adds one more implementation under the same TService and returns the same builder,
			/// so several implementations can be chained.
			/// </summary>
			public IServiceAsBuilder<TService> Service<TImplementation>()
				where TImplementation : class, TService
			{
				builder.Add<TService, TImplementation>();
				return this;
			}

			/// <summary>
			/// The remaining members hand back to the parent builder, so a chain can move on to
			/// another service with the same lifetime.
			/// </summary>
			public IServiceCollectionBuilder Add<TService2, TImplementation>()
				where TImplementation : class, TService2
				=> builder.Add<TService2, TImplementation>();

			public IServiceCollectionBuilder Add<TService2>(Func<IServiceRepository, TService2> factory) => builder.Add(factory);

			public IServiceAsBuilder<TService2> AddAs<TService2>() => builder.AddAs<TService2>();
		}
	}
}
