using System;
using _3S.ElreVia.Core.Components;

namespace DependencyInjection.Services
{
	/// <summary>
	/// Runs each call in a new scope of the product's container.
	/// </summary>
	[TypeGuid("{a6a15e50-5845-4627-a4d6-113c809022f7}")]
	internal class RunScope : IRunScope
	{
		public TResult Execute<TResult>(Func<IServiceRepository, TResult> action)
		{
			return action(ServiceContainer.Root.CreateScope());
		}

		public TResult Execute<TService, TResult>(Func<TService, TResult> action)
		{
			return Execute(services => action(services.GetService<TService>()));
		}
	}
}
