/*
 * Wizard page that also reports, through IsAddToWizard, whether it should be added to the wizard.
 */
using TargetWizard.TargetPages;

namespace Evsatro.DiagramEditor.Wizard.TargetPages
{
    public interface INextoWizardPage : IWizardPage
    {
        bool IsAddToWizard();
    }
}
