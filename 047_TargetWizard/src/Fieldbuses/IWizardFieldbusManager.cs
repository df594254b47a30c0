using TargetWizard.TargetModels;

namespace TargetWizard.Fieldbuses
{
    public interface IWizardFieldbusManager
    {
        IWizardFieldbus? CreateFieldbus(ITargetModel targetModel);
    }
}
