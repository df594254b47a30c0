/*
 * Finds the profile kind of the object a stub refers to. It turns the stub into an object
 * reference, runs the referenced scope for it, and resolves the kind service from that scope's
 * services. The kind service reads the profile name and classifies it.
 */
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeObject;
using DependencyInjection;
using DependencyInjection.Services;
using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Wizard.TargetProfile.Services;

[TypeGuid("{DD239145-7D67-4504-A060-3ECAB7416455}")]
internal class GetTargetProfileKindFrom : IGetTargetProfileKindFrom
{
	private readonly IRunReferencedScope runReferencedScope;

	/// <summary>
	/// The default constructor takes the shared scope runner from the application dependencies.
	/// </summary>
	public GetTargetProfileKindFrom()
		: this(Evsatro.DiagramEditor.AP.Deps.RunReferencedScope)
	{
	}

	public GetTargetProfileKindFrom(IRunReferencedScope runReferencedScope)
	{
		Guard.IsNotNull(runReferencedScope, "runReferencedScope");

		this.runReferencedScope = runReferencedScope;
	}

	public TargetProfileKind Execute(IMetaObjectStub referenceStub)
	{
		ObjectRef reference = ObjectRef.ToObjectRef(referenceStub);
		return runReferencedScope.Execute(reference, (services) => GetProfileKind(services));
	}

	internal TargetProfileKind GetProfileKind(IServiceRepository services)
	{
		// The service is resolved from the repository that the scope passes in, not held in a
		// field.
		return services.GetService<IGetTargetProfileKind>().Execute();
	}
}
