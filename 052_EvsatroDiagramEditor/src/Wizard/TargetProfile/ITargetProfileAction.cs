namespace Evsatro.DiagramEditor.Wizard.TargetProfile
{
    /// <summary>
    /// Target profile wizard local action
    /// </summary>
    public interface ITargetProfileAction
    {
        /// <summary>
        /// Runs one wizard action for the target profile.
        /// </summary>
        void Execute();
    }
}
