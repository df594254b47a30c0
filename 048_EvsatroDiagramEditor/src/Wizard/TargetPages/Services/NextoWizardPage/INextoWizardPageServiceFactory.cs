/*
 * Creates a Nexto wizard page service from a target model and a general wizard page service.
 */
using TargetWizard.TargetModels;
using TargetWizard.TargetPages.PageService;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage
{
    public interface INextoWizardPageServiceFactory
    {
        INextoWizardPageService Create(ITargetModel targetModel, IWizardPageService wizardPageService);
    }
}
