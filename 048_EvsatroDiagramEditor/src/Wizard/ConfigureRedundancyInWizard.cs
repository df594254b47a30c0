/*
 * Runs a supplied list of redundancy wizard actions in list order, but only when the wizard's
 * redundancy info reports a redundant configuration; otherwise Execute does nothing.
 */
using System.Collections.Generic;
using CommunityToolkit.Diagnostics;
using NextoSystem.Wizard.Actions;

namespace Evsatro.DiagramEditor.Wizard
{
    internal class ConfigureRedundancyInWizard : INextoSystemTargetWizardAction
    {
        private readonly ITargetWizardRedundancyInfo redundancyInfo;
        private readonly IEnumerable<IConfigureRedundancyInWizardAction> actions;

        public ConfigureRedundancyInWizard(ITargetWizardRedundancyInfo redundancyInfo,
            IReadOnlyList<IConfigureRedundancyInWizardAction> actions)
        {
            // Null arguments throw here at construction, so Execute can use both fields without
            // checks.
            Guard.IsNotNull(redundancyInfo, nameof(redundancyInfo));
            Guard.IsNotNull(actions, nameof(actions));

            this.redundancyInfo = redundancyInfo;
            this.actions = actions;
        }

        public void Execute()
        {
            // IsRedundant is read on each Execute call rather than captured in the constructor, so
            // a later change still counts.
            if (!redundancyInfo.IsRedundant)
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
