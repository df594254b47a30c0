namespace Evsatro.DiagramEditor.Wizard.TargetProfile
{
    /// <summary>
    ///     The minimum attributes for an implementation of a target profile.
    /// </summary>
    public interface ITargetProfileValue
    {
        /// <summary>
        ///     Gets a value indicating whether the target is from process profile.
        /// </summary>
        bool IsProcess { get; }

        /// <summary>
        ///     Gets a value indicating whether the target is from fast profile.
        /// </summary>
        bool IsFast { get; }

        /// <summary>
        ///     Gets the name of the target profile.
        /// </summary>
        string Name { get; }
    }
}
