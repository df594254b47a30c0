using System;
using System.Collections.Generic;

using _3S.ElreVia.Core.ComponentModel;

using Compl = _3S.ElreVia.Core.ComponentModel.ComponentModel;

#pragma warning disable 618

namespace DependencyInjection
{
	/// <summary>
	/// Static bag for holding injectable dependencies in the components.
	/// </summary>
	internal static class AP
	{
		/// <summary>
		/// Gets the dependencies in the components.
		/// </summary>
		/// <value>The dependencies.</value>
		public static IDependencies Deps
		{
			// The first read creates the Dependencies instance; later reads return that same
			// instance.
			get { return LazyDeps.Value; }
		}

		/// <summary>
		/// Lazy&lt;T&gt; with its default mode is thread-safe, so concurrent first reads still
		/// build only one instance.
		/// </summary>
		private static readonly Lazy< Dependencies > LazyDeps = new Lazy< Dependencies >();
		/// <summary>
		/// The DependencyBag constructor, and with it the injection call, runs on the first read
		/// of its Value.
		/// </summary>
		private static readonly Lazy< DependencyBag > LazyBag = new Lazy< DependencyBag >();
		
		/// <summary>
		/// Implementation of the dependencies.
		/// </summary>
		private class Dependencies : IDependencies
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="T:DependencyInjection.AP.Dependencies"/> class.
			/// </summary>
			public Dependencies()
			{
			}

			public IEnumerable<IServiceInitializer> ServiceInitializers => LazyBag.Value.ServiceInitializersProvider.Create();
		}

		/// <summary>
		/// Implementation of object instance which can be injected via IDependencyInjectable interface.
		/// </summary>
		private class DependencyBag : IDependencyInjectable
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="T:AP.DependencyBag"/> class.
			/// </summary>
			public DependencyBag()
			{
				// Injection is requested during construction, so injected members must not be used
				// before this call returns.
				Compl.Singleton.InjectDependencies( this, this.GetType() );
			}
			
			/// <summary>
			/// Finalises dependencies injection.
			/// </summary>
			/// <remarks>
			/// This method is part of IDependencyInjectable interface - it is called by framework when
			/// dependencies are injected.
			/// </remarks>
			public void InjectionComplete()
			{
			}

			[InjectMultipleInstances(Shared = false, Optional = true)]
			public IMultipleInstancesProvider<IServiceInitializer> ServiceInitializersProvider { get; private set; }
		}
	}
}
