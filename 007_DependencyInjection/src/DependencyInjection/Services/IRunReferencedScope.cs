using System;
using CodeObject;

namespace DependencyInjection.Services
{
	/// <summary>
	/// Runs code inside a new scope that belongs to a referenced project object; the scope's
	/// services get that reference as ObjectRef.
	/// </summary>
	public interface IRunReferencedScope
	{
		TResult Execute<TResult>(ObjectRef reference, Func<IServiceRepository, TResult> action);

		void Execute(ObjectRef reference, Action<IServiceRepository> action);

		TResult Execute<TService, TResult>(ObjectRef reference, Func<TService, TResult> action);
	}
}
