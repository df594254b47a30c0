/*
 * Target profile action that runs Nexto Vickie specific actions in list order, but only when the
 * current target is a Nexto Vickie target.
 */
using CommunityToolkit.Diagnostics;
using NextoVickie.Services;
using NextoVickie.TargetProfile.Actions;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	internal class TargetProfileActionForNextoVickie : TargetProfile.ITargetProfileAction
	{
		private readonly IIsNextoVickieTarget isNextoVickieTarget;
		private readonly IEnumerable<INextoVickieTargetProfileAction> actions;

		/// <summary>
		/// The list is stored as an IEnumerable, and the loop keeps the order it was given.
		/// </summary>
		public TargetProfileActionForNextoVickie(
			IIsNextoVickieTarget isNextoVickieTarget, IReadOnlyList<INextoVickieTargetProfileAction> actions)
		{
			Guard.IsNotNull(isNextoVickieTarget, nameof(isNextoVickieTarget));
			Guard.IsNotNull(actions, nameof(actions));
			this.isNextoVickieTarget = isNextoVickieTarget;
			this.actions = actions;
		}

		public void Execute()
		{
			// For any other target, none of the actions run.
			if (!isNextoVickieTarget.Value)
			{
				return;
			}

			// An exception from one action propagates, and the actions after it do not run.
			foreach (var action in actions)
			{
				action.Execute();
			}
		}
	}
}
