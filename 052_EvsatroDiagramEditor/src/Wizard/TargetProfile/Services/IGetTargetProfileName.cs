namespace Evsatro.DiagramEditor.Wizard.TargetProfile.Services
{
    /// <summary>
    /// Returns the profile name of the project selected in the project structure.
    /// </summary>
    public interface IGetTargetProfileName
    {
        /// <summary>
        /// Gets the name of the selected TargetProfile from the selected project in the PS
        /// </summary>
        /// <returns>TargetProfile compatible</returns>
        string Execute();
    }
}
