/*
 * Runs every registered after-action in list order, holding the list as given; an exception from
 * one propagates and skips the remaining after-actions.
 */
using CommunityToolkit.Diagnostics;
using System.Collections.Generic;

namespace TargetWizard.Handlers
{
    internal class RunWizardAfterActions : ITargetWizardHandler
    {
        private readonly IEnumerable<ITargetWizardAfterAction> afterActions;

        public RunWizardAfterActions(IReadOnlyList<ITargetWizardAfterAction> afterActions)
        {
            Guard.IsNotNull(afterActions);

            this.afterActions = afterActions;
        }

        public void Execute()
        {
            foreach (var afterAction in this.afterActions)
            {
                afterAction.Execute();
            }
        }
    }
}
