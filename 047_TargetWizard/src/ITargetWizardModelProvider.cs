using TargetWizard.TargetModels;

namespace TargetWizard
{
    /// <summary>
    /// The target model a scope works for (set by GetProgramGroups).
    /// </summary>
    public interface ITargetWizardModelProvider
    {
        ITargetModel TargetModel { get; set; }
    }
}
