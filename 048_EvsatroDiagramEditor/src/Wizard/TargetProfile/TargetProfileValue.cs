/*
 * A snapshot of the target profile taken once, at construction: flags for the Process and Fast
 * kinds plus the raw name.
 */
using CommunityToolkit.Diagnostics;
using Evsatro.DiagramEditor.Wizard.TargetProfile.Services;

namespace Evsatro.DiagramEditor.Wizard.TargetProfile;

internal class TargetProfileValue : ITargetProfileValue
{
	public bool IsProcess { get; }

	public bool IsFast { get; }

	public string Name { get; }

	public TargetProfileValue(IGetTargetProfileKind getTargetProfileKind, IGetTargetProfileName getTargetProfileName)
	{
		Guard.IsNotNull(getTargetProfileKind, "getTargetProfileKind");
		Guard.IsNotNull(getTargetProfileName, "getTargetProfileName");

		// The None and Unknown kinds leave both flags false; later profile changes are not
		// reflected in this object.
		var targetProfileKind = getTargetProfileKind.Execute();
		var name = getTargetProfileName.Execute();

		IsProcess = (targetProfileKind == TargetProfileKind.Process);
		IsFast = (targetProfileKind == TargetProfileKind.Fast);
		Name = name;
	}
}
