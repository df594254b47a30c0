/*
 * A wizard action that applies the profile name taken from the wizard XML through the profile
 * updater.
 */
using CommunityToolkit.Diagnostics;
using NextoSystem.Wizard.Actions;

namespace Evsatro.DiagramEditor.Wizard.TargetProfile;

internal class ConfigureTargetProfileActionFromWizard : INextoSystemTargetWizardAction
{
	private readonly IUpdateTargetProfile updateTargetProfile;

	private readonly ITargetProfileFromXml targetProfile;

	public ConfigureTargetProfileActionFromWizard(ITargetProfileFromXml targetProfile, IUpdateTargetProfile updateTargetProfile)
	{
		Guard.IsNotNull(targetProfile, "targetProfile");
		Guard.IsNotNull(updateTargetProfile, "updateTargetProfile");

		this.updateTargetProfile = updateTargetProfile;
		this.targetProfile = targetProfile;
	}

	public void Execute()
	{
		// With TargetProfileFromXml, the first read runs its lazy lookup; a blank name is rejected
		// by the updater's guard.
		string profileName = targetProfile.ProfileName;
		updateTargetProfile.Execute(profileName);
	}
}
