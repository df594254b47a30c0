using System;
using _3S.ElreVia.Core.Components;
using CodeObject;

namespace DependencyInjection.Services
{
	/// <summary>
	/// Runs each call in a new scope of the product's container that holds the given reference.
	/// </summary>
	[TypeGuid("{de2f5efa-b058-4de5-bbb5-ee7303738fb8}")]
	internal class RunReferencedScope : IRunReferencedScope
	{
		public TResult Execute<TResult>(ObjectRef reference, Func<IServiceRepository, TResult> action)
		{
			var scope = ServiceContainer.Root.CreateScope();
			scope.AddInstance(typeof(ObjectRef), reference);
			return action(scope);
		}

		public void Execute(ObjectRef reference, Action<IServiceRepository> action)
		{
			Execute(reference, services =>
			{
				action(services);
				return true;
			});
		}

		public TResult Execute<TService, TResult>(ObjectRef reference, Func<TService, TResult> action)
		{
			return Execute(reference, services => action(services.GetService<TService>()));
		}
	}
}
