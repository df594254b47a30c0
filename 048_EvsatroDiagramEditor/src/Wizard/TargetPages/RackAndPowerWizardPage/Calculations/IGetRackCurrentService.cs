/*
 * Returns an integer current for one rack, found by name within a target model.
 */
using TargetWizard.TargetModels;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Calculations
{
    public interface IGetRackCurrentService
    {
        int Execute(ITargetModel targetModel, string rackName);
    }
}
