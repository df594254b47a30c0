/*
 * Writes a profile name to the CPU connector's current-profile parameter, then runs each
 * registered profile action in list order.
 */
using System.Collections.Generic;
using CommunityToolkit.Diagnostics;
using NextoSystem.CpuConnectors;

namespace Evsatro.DiagramEditor.Wizard.TargetProfile;

internal class UpdateTargetProfile : IUpdateTargetProfile
{
	internal const long CurrentProjectProfileParameterId = 2147605047L;

	private readonly INextoCpuConnectorResolver cpuConnectorResolver;

	private readonly IEnumerable<ITargetProfileAction> actions;

	public UpdateTargetProfile(INextoCpuConnectorResolver cpuConnectorResolver, IReadOnlyList<ITargetProfileAction> actions)
	{
		Guard.IsNotNull(cpuConnectorResolver, "cpuConnectorResolver");
		Guard.IsNotNull(actions, "actions");

		this.cpuConnectorResolver = cpuConnectorResolver;
		this.actions = actions;
	}

	public void Execute(string profileName)
	{
		// A blank name throws before anything is written.
		Guard.IsNotNullOrWhiteSpace(profileName, "profileName");

		// The name is stored wrapped in single quotes, so Fast becomes 'Fast', and
		// GetTargetProfileName trims them when reading. The actions run after this call, whatever
		// TryUpdateValue returns.
		cpuConnectorResolver.GetConnectorEditor().TryUpdateValue("'" + profileName + "'", CurrentProjectProfileParameterId);
		foreach (ITargetProfileAction action in actions)
		{
			action.Execute();
		}
	}
}
