/*
 * Wizard action whose Execute only calls BehavioralHooks.SetPreventModifObjectToProject, with no
 * inputs or conditions.
 */
namespace Evsatro.DiagramEditor.Wizard.Actions;

using NextoSystem.Wizard.Actions;

internal class ConfigurePreventModification : INextoSystemTargetWizardAction
{
#pragma warning disable LAA1003
    /// <inheritdoc />
    public void Execute()
    {
        BehavioralHooks.SetPreventModifObjectToProject();
    }
#pragma warning restore LAA1003
}
