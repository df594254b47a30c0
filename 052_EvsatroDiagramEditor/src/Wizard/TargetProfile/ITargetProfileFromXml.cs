namespace Evsatro.DiagramEditor.Wizard.TargetProfile
{
    /// <summary>
    /// The minimum for a target profile with a reference to a xml.
    /// </summary>
    public interface ITargetProfileFromXml
    {
        /// <summary>
        /// Name of the profile in its XML file.
        /// </summary>
        string ProfileName { get; }
    }
}
