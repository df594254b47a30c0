using CommunityToolkit.Diagnostics;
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
	internal class TargetWizardActionForNextoSystem : TargetWizard.ITargetWizardAction
	{
		private readonly INextoFinder<INextoSystemTag> finder;
		private readonly IEnumerable<INextoSystemTargetWizardAction> actions;

		public TargetWizardActionForNextoSystem(INextoFinder<INextoSystemTag> finder, IReadOnlyList<INextoSystemTargetWizardAction> actions)
		{
			Guard.IsNotNull(finder, nameof(finder));
			Guard.IsNotNull(actions, nameof(actions));
			this.finder = finder;
			this.actions = actions;
		}

		public void Execute()
		{
			if (!finder.IsTarget)
			{
				return;
			}

			foreach (var action in actions)
			{
				action.Execute();
			}
		}
	}

	/// <summary>
	/// The target wizard's after-step for a Nexto-system target: the Nexto-system after-actions run
	/// in the order given; on any other target nothing runs.
	/// </summary>
	internal class TargetWizardAfterActionForNextoSystem : TargetWizard.ITargetWizardAfterAction
	{
		private readonly INextoFinder<INextoSystemTag> finder;
		private readonly IEnumerable<INextoSystemWizardAfterAction> actions;

		public TargetWizardAfterActionForNextoSystem(INextoFinder<INextoSystemTag> finder, IReadOnlyList<INextoSystemWizardAfterAction> actions)
		{
			Guard.IsNotNull(finder, nameof(finder));
			Guard.IsNotNull(actions, nameof(actions));
			this.finder = finder;
			this.actions = actions;
		}

		public void Execute()
		{
			if (!finder.IsTarget)
			{
				return;
			}

			foreach (var action in actions)
			{
				action.Execute();
			}
		}
	}
}
