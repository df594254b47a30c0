/*
 * Reads the profile name of the object a stub refers to. It converts the stub to an object
 * reference and runs the name service inside that reference's scope.
 */
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeObject;
using DependencyInjection;
using DependencyInjection.Services;
using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Wizard.TargetProfile.Services;

[TypeGuid("{755B7EA3-9B25-4DB5-A2FA-07D454FBC5AA}")]
internal class GetTargetProfileNameFrom : IGetTargetProfileNameFrom
{
	private readonly IRunReferencedScope runReferencedScope;

	/// <summary>
	/// The default constructor takes the shared scope runner from the application dependencies; the
	/// other constructor lets callers supply one.
	/// </summary>
	public GetTargetProfileNameFrom()
		: this(Evsatro.DiagramEditor.AP.Deps.RunReferencedScope)
	{
	}

	public GetTargetProfileNameFrom(IRunReferencedScope runReferencedScope)
	{
		Guard.IsNotNull(runReferencedScope, "runReferencedScope");

		this.runReferencedScope = runReferencedScope;
	}

	public string Execute(IMetaObjectStub referenceStub)
	{
		ObjectRef reference = ObjectRef.ToObjectRef(referenceStub);
		return runReferencedScope.Execute(reference, (services) => GetProfileName(services));
	}

	internal string GetProfileName(IServiceRepository services)
	{
		// An empty string comes back when the connector editor or its parameter is missing.
		return services.GetService<IGetTargetProfileName>().Execute();
	}
}
