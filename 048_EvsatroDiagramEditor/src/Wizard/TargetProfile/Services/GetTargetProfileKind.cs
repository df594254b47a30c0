using CommunityToolkit.Diagnostics;

namespace Evsatro.DiagramEditor.Wizard.TargetProfile.Services;

internal class GetTargetProfileKind : IGetTargetProfileKind
{
	private readonly IGetTargetProfileName getTargetProfileName;

	public GetTargetProfileKind(IGetTargetProfileName getTargetProfileName)
	{
		Guard.IsNotNull(getTargetProfileName, "getTargetProfileName");

		this.getTargetProfileName = getTargetProfileName;
	}

	public TargetProfileKind Execute()
	{
		var targetProfileName = getTargetProfileName.Execute();
		if (string.IsNullOrWhiteSpace(targetProfileName))
		{
			return TargetProfileKind.None;
		}

		// Matching ignores case; both FAST and FASTXTORM map to Fast, and any other nonblank name
		// is Unknown.
		return targetProfileName.ToUpperInvariant() switch
		{
			"PROCESS" => TargetProfileKind.Process,
			"FAST" or "FASTXTORM" => TargetProfileKind.Fast,
			_ => TargetProfileKind.Unknown,
		};
	}
}
