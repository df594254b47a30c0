namespace NextoSystem.ProjectUpdate
{
    /// <summary>
    /// A question the update of a Nexto-system target asks before it changes the project; false
    /// stops the update.
    /// </summary>
    public interface INextoSystemTargetUpdateConfirmation
    {
        bool Execute();
    }
}
