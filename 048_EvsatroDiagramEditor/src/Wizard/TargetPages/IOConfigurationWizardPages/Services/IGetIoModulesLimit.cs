/*
 * Returns the IO module limit for a target model as an integer.
 */
using TargetWizard.TargetModels;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.Services
{
    public interface IGetIoModulesLimit
    {
        int Execute(ITargetModel targetModel);
    }
}
