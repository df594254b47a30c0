using System;

namespace DependencyInjection
{
	/// <summary>
	/// Registers services of one lifetime; every call returns a builder so registrations chain.
	/// </summary>
	public interface IServiceCollectionBuilder
	{
		/// <summary>
		/// Registers TImplementation, built through its constructor, as TService.
		/// </summary>
		IServiceCollectionBuilder Add<TService, TImplementation>()
			where TImplementation : class, TService;

		/// <summary>
		/// Registers a factory that gives the TService instance.
		/// </summary>
		IServiceCollectionBuilder Add<TService>(Func<IServiceRepository, TService> factory);

		/// <summary>
		/// Starts a list of implementations registered under one interface.
		/// </summary>
		IServiceAsBuilder<TService> AddAs<TService>();
	}

	/// <summary>
	/// Adds implementations to the list of TService; all of them resolve as TService[].
	/// </summary>
	public interface IServiceAsBuilder<TService> : IServiceCollectionBuilder
	{
		IServiceAsBuilder<TService> Service<TImplementation>()
			where TImplementation : class, TService;
	}
}
