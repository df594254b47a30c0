/*
 * Wizard action that passes the wizard's redundancy choice to the special-variables update, so
 * IsRedundant is the update's only input.
 */
namespace Evsatro.DiagramEditor.Wizard.Actions
{
	using CommunityToolkit.Diagnostics;
	using Evsatro.DiagramEditor.Specials.SpecialVariables.Actions;
	using NextoSystem.Wizard.Actions;

	public class ConfigureSpecialVariablesFromWizard : INextoSystemTargetWizardAction
	{
		private readonly IUpdateSpecialVariables updateSpecialVars;
		private readonly ITargetWizardRedundancyInfo redundancyInfo;

		public ConfigureSpecialVariablesFromWizard(IUpdateSpecialVariables updateSpecialVars, ITargetWizardRedundancyInfo redundancyInfo)
		{
			Guard.IsNotNull(updateSpecialVars, nameof(updateSpecialVars));
			Guard.IsNotNull(redundancyInfo, nameof(redundancyInfo));
			this.updateSpecialVars = updateSpecialVars;
			this.redundancyInfo = redundancyInfo;
		}

		public void Execute()
		{
			// The flag is read when Execute runs, not when the action is constructed.
			updateSpecialVars.Execute(redundancyInfo.IsRedundant);
		}
	}
}
