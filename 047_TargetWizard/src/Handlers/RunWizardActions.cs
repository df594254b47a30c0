/*
 * Runs every registered wizard action in list order; an exception from one propagates and the
 * later actions do not run.
 */
using CommunityToolkit.Diagnostics;
using System.Collections.Generic;

namespace TargetWizard.Handlers
{
    internal class RunWizardActions : ITargetWizardHandler
    {
        private readonly IEnumerable<ITargetWizardAction> actions;

        public RunWizardActions(IReadOnlyList<ITargetWizardAction> actions)
        {
            Guard.IsNotNull(actions);

            this.actions = actions;
        }

        public void Execute()
        {
            foreach (var action in this.actions)
            {
                action.Execute();
            }
        }
    }
}
