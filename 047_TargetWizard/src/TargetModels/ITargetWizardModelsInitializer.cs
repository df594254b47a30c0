namespace TargetWizard.TargetModels
{
    /// <summary>
    /// A plug-in that adds the targets it knows to the wizard.
    /// </summary>
    public interface ITargetWizardModelsInitializer
    {
        void Initialize(ITargetWizardModelsBuilder builder);
    }
}
