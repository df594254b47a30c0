/*
 * An action run during a project update that applies the new profile name from the update
 * information through the profile updater.
 */
using CommunityToolkit.Diagnostics;
using ProjectUpdate;
using NextoSystem.ProjectUpdate.Actions;

namespace Evsatro.DiagramEditor.Wizard.TargetProfile;

internal class ConfigureTargetProfileActionFromUpdate : INextoSystemTargetUpdateAction
{
	private readonly ITargetUpdateInformationProvider targetUpdateInfo;

	private readonly IUpdateTargetProfile updateTargetProfile;

	public ConfigureTargetProfileActionFromUpdate(ITargetUpdateInformationProvider targetUpdateInfo, IUpdateTargetProfile updateTargetProfile)
	{
		Guard.IsNotNull(targetUpdateInfo, "targetUpdateInfo");
		Guard.IsNotNull(updateTargetProfile, "updateTargetProfile");

		this.targetUpdateInfo = targetUpdateInfo;
		this.updateTargetProfile = updateTargetProfile;
	}

	public void Execute()
	{
		// The name is read when the action executes, not at construction; a blank name makes the
		// updater's guard throw.
		updateTargetProfile.Execute(targetUpdateInfo.NewProfileName);
	}
}
