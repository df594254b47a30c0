/*
 * Module queries for the wizard: the current consumption of a device given by id, and the maximum
 * racks to CPU for a target model.
 */
using TargetWizard.TargetModels;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage
{
    public interface INextoModuleService
    {
        int GetCurrentConsumption(string deviceId);

        int GetMaximumRacksToCpu(ITargetModel targetModel);
    }
}
