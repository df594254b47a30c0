/*
 * Update action that refreshes the special variables during a target update. It passes the current
 * redundancy state to the special-variable updater, so that redundant and non-redundant
 * configurations get their matching variable set. Both dependencies are required and checked for
 * null when the action is built.
 */
using NextoSystem.ProjectUpdate.Actions;
using NextoSystem.Services;
using Evsatro.DiagramEditor.Specials.SpecialVariables.Actions;

namespace Evsatro.DiagramEditor.ProjectUpdate.Actions
{
    public class ConfigureSpecialVariablesFromUpdate : INextoSystemTargetUpdateAction
    {
        private readonly IUpdateSpecialVariables updateSpecialVars;
        private readonly IRedundancyState redundancyState;

        public ConfigureSpecialVariablesFromUpdate(IUpdateSpecialVariables updateSpecialVars, IRedundancyState redundancyState)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull(updateSpecialVars, nameof(updateSpecialVars));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(redundancyState, nameof(redundancyState));

            this.updateSpecialVars = updateSpecialVars;
            this.redundancyState = redundancyState;
        }

        public void Execute()
        {
            // The redundancy flag is read at execution time, not at construction, so it reflects
            // the project state at the moment the update runs.
            updateSpecialVars.Execute(redundancyState.IsRedundant);
        }
    }
}
