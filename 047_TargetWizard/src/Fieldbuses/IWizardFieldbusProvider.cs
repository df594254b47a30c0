using TargetWizard.TargetModels;

namespace TargetWizard.Fieldbuses
{
    /// <summary>
    /// A plug-in's fieldbuses for the targets it matches.
    /// </summary>
    public interface IWizardFieldbusProvider
    {
        bool Match(ITargetModel targetModel);

        IWizardFieldbus GetFieldbus(ITargetModel targetModel);
    }
}
