namespace NextoSystem.ProjectUpdate.Actions
{
    /// <summary>
    /// A step of the update of a Nexto-system target (settings, variables or parameters the
    /// updated project gets).
    /// </summary>
    public interface INextoSystemTargetUpdateAction
    {
        void Execute();
    }
}
