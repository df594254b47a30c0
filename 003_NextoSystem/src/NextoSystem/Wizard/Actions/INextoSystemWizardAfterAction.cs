namespace NextoSystem.Wizard.Actions
{
    /// <summary>
    /// A step run for a Nexto-system target after the wizard's project build is done.
    /// </summary>
    public interface INextoSystemWizardAfterAction
    {
        void Execute();
    }
}
