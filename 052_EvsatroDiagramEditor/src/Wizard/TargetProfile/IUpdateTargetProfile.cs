namespace Evsatro.DiagramEditor.Wizard.TargetProfile
{
    /// <summary>
    /// Changes a project with an specific profileName.
    /// </summary>
    public interface IUpdateTargetProfile
    {
        /// <summary>
        /// The profile name has to match a known profile.
        /// </summary>
        void Execute(string profileName);
    }
}
