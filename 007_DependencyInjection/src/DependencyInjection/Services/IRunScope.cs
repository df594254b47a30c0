using System;

namespace DependencyInjection.Services
{
	/// <summary>
	/// Runs code inside a new scope of the service container.
	/// </summary>
	public interface IRunScope
	{
		TResult Execute<TResult>(Func<IServiceRepository, TResult> action);

		TResult Execute<TService, TResult>(Func<TService, TResult> action);
	}
}
