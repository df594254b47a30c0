/*
 * Exposes a wizard page service through NextoWizardPageService, with Initialize taking a target
 * model and a generic wizard page service.
 */
using TargetWizard.TargetModels;
using TargetWizard.TargetPages.PageService;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage
{
    public interface INextoWizardPageServiceContainer
    {
        INextoWizardPageService NextoWizardPageService { get; }
        void Initialize(ITargetModel targetModel, IWizardPageService wizardPageService);
    }
}
