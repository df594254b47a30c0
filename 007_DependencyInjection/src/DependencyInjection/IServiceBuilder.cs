namespace DependencyInjection
{
	/// <summary>
	/// The three lifetimes a service is registered under: one instance for the container, one per
	/// scope, or a new one on every resolve.
	/// </summary>
	public interface IServiceBuilder
	{
		IServiceCollectionBuilder SingletonServices { get; }

		IServiceCollectionBuilder ScopedServices { get; }

		IServiceCollectionBuilder TransientServices { get; }
	}
}
