namespace NextoSystem.Wizard.Actions
{
    /// <summary>
    /// A step of the target wizard's project build for a Nexto-system target (a CPU, GVLs,
    /// objects or settings the new project gets).
    /// </summary>
    public interface INextoSystemTargetWizardAction
    {
        void Execute();
    }
}
