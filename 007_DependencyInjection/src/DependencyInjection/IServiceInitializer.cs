namespace DependencyInjection
{
	/// <summary>
	/// Registers a plug-in's services in the product's service container. Each implementation
	/// carries a [TypeGuid], so the container finds every one through the component model.
	/// </summary>
	public interface IServiceInitializer
	{
		void Initialize(IServiceBuilder builder);
	}
}
