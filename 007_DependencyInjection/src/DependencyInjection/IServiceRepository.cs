namespace DependencyInjection
{
	/// <summary>
	/// Resolves registered services; T[] gives every implementation registered under T.
	/// </summary>
	public interface IServiceRepository
	{
		T GetService<T>();
	}
}
