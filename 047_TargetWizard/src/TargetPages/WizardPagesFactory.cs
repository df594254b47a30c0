using TargetWizard.TargetModels;
using TargetWizard.TargetPages.FieldbusWizardPage;
using TargetWizard.TargetPages.ProgramsWizardPage;
using TargetWizard.TargetPages.SelectTargetPage;

namespace TargetWizard.TargetPages
{
    /// <summary>
    /// Makes the wizard's own pages; the fieldbus page only where a provider has fieldbuses for
    /// the target.
    /// </summary>
    internal class WizardPagesFactory : IWizardPagesFactory
    {
        public bool TryCreateFieldbusPage(ITargetModel targetModel, out IWizardPage? fieldbusPage)
        {
            var fieldbus = AP.Deps.WizardFieldbusManager.CreateFieldbus(targetModel);
            fieldbusPage = fieldbus == null ? null : new FieldbusPage(new FieldbusViewModel(targetModel, fieldbus));
            return fieldbusPage != null;
        }

        public IWizardPage CreateSelectTargetPage() => new SelectTargetViewModel();

        public IWizardPage CreateProgramsPage(ITargetModel targetModel) => new ProgramsPage(targetModel);
    }
}
