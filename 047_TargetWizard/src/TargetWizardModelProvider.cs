using TargetWizard.TargetModels;

namespace TargetWizard
{
    internal class TargetWizardModelProvider : ITargetWizardModelProvider
    {
        public ITargetModel TargetModel { get; set; }
    }
}
