namespace Evsatro.DiagramEditor.Wizard.TargetProfile.Services
{
    /// <summary>
    /// Service that inform if the project was created to a existing Target Profile.
    /// </summary>
    public interface IGetTargetProfileKind
    {
        /// <summary>
        /// Gets the kind of the TargetProfile of the selected project in the PS.
        /// </summary>
        /// <returns>TargetProfileKind</returns>
        TargetProfileKind Execute();
    }
}
