/*
 * Registers two singleton services with the dependency-injection builder, each through a factory
 * that returns an instance read from AP.Deps.
 */
namespace Protocols
{
	using _3S.ElreVia.Core.Components;
	using Protocols.Diagnostic;
	using Protocols.PreventModification;

	[TypeGuid("{5A45CEA6-306D-438F-9094-210C5077D6B4}")]
	internal class ServiceInitializerForProtocols : DependencyInjection.IServiceInitializer
	{
		public void Initialize(DependencyInjection.IServiceBuilder builder)
		{
			// Both factories ignore their argument e and read AP.Deps each time they run.
			builder.SingletonServices.Add<IPreventObjectModification>((e) => AP.Deps.PreventObjectModification)
                .Add<IStoreDiagnosticVariable>((e) => AP.Deps.StoreDiagnosticVariable)
                ;
		}
	}
}
