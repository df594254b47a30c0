/*
 * A parameterless action that configures redundancy during the wizard.
 */
namespace Evsatro.DiagramEditor.Wizard
{
    public interface IConfigureRedundancyInWizardAction
    {
        void Execute();
    }
}
