/*
 * Reads the current project profile name from the CPU connector editor's parameter and strips the
 * surrounding single quotes.
 */
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.DeviceObject;
using NextoSystem.CpuConnectors;

namespace Evsatro.DiagramEditor.Wizard.TargetProfile.Services;

internal class GetTargetProfileName : IGetTargetProfileName
{
	private readonly INextoCpuConnectorResolver cpuConnectorResolver;

	public GetTargetProfileName(INextoCpuConnectorResolver cpuConnectorResolver)
	{
		Guard.IsNotNull(cpuConnectorResolver, "cpuConnectorResolver");

		this.cpuConnectorResolver = cpuConnectorResolver;
	}

	public string Execute()
	{
		// A missing connector editor or parameter gives an empty string, which
		// GetTargetProfileKind maps to None.
		IParameter parameter = cpuConnectorResolver.GetConnectorEditor()?.GetParameter(2147605047L, false);
		if (parameter == null)
		{
			return string.Empty;
		}
		// Trim removes every leading and trailing quote, so a stored 'Process' becomes Process;
		// this matches UpdateTargetProfile, which writes the name wrapped in quotes.
		return parameter.Value.Trim('\'');
	}
}
