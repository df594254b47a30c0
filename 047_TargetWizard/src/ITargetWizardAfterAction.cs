namespace TargetWizard
{
    /// <summary>
    /// A plug-in's step run after every wizard action, by RunWizardAfterActions.
    /// </summary>
    public interface ITargetWizardAfterAction
    {
        void Execute();
    }
}
