namespace TargetWizard
{
    /// <summary>
    /// A plug-in's step of the project build, run by RunWizardActions.
    /// </summary>
    public interface ITargetWizardAction
    {
        void Execute();
    }
}
