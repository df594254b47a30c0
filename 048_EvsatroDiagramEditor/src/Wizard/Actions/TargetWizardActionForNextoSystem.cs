using NextoSet;
using NextoSystem;
using NextoSystem.Wizard.Actions;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	/// <summary>
	/// The target wizard's step for a Nexto-system target: the Nexto-system wizard actions run in
	/// the order given; on any other target nothing runs.
	/// </summary>
	internal class TargetWizardActionForNextoSystem : NextoSystemTargetActions<INextoSystemTargetWizardAction>, TargetWizard.ITargetWizardAction
	{
		public TargetWizardActionForNextoSystem(INextoFinder<INextoSystemTag> finder, IReadOnlyList<INextoSystemTargetWizardAction> actions)
			: base(finder, actions, action => action.Execute())
		{
		}
	}

	/// <summary>
	/// The target wizard's after-step for a Nexto-system target: the Nexto-system after-actions run
	/// in the order given; on any other target nothing runs.
	/// </summary>
	internal class TargetWizardAfterActionForNextoSystem : NextoSystemTargetActions<INextoSystemWizardAfterAction>, TargetWizard.ITargetWizardAfterAction
	{
		public TargetWizardAfterActionForNextoSystem(INextoFinder<INextoSystemTag> finder, IReadOnlyList<INextoSystemWizardAfterAction> actions)
			: base(finder, actions, action => action.Execute())
		{
		}
	}
}
