using System.Collections.Generic;

namespace DependencyInjection
{
	/// <summary>
	/// Services of the component model that the container reads.
	/// </summary>
	internal interface IDependencies
	{
		/// <summary>
		/// Every registered initializer, each one created anew.
		/// </summary>
		IEnumerable<IServiceInitializer> ServiceInitializers { get; }
	}
}
