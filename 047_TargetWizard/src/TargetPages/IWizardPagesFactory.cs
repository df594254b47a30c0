/*
 * Creates wizard pages; the fieldbus page follows the Try pattern, returning false when no page is
 * made.
 */
using TargetWizard.TargetModels;

namespace TargetWizard.TargetPages
{
    public interface IWizardPagesFactory
    {
        bool TryCreateFieldbusPage(ITargetModel targetModel, out IWizardPage? fieldbusPage);
        IWizardPage CreateSelectTargetPage();
        IWizardPage CreateProgramsPage(ITargetModel targetModel);
    }
}
