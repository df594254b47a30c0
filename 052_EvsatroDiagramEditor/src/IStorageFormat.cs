namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.Core;

    /// <summary>
    /// Reads which software and version last saved the opened project.
    /// </summary>
    public interface IStorageFormat
    {
        /// <summary>
        /// Gets the version from the opened project (.project file) that determines 
        /// the last version saved.
        /// </summary>
        /// <param name="project">The opened project.</param>
        /// <returns>The version the project was last saved with;
        /// null otherwise.</returns>
        System.Version GetSoftwareVersionWhereLastSaved(IProject project);
        
        /// <summary>
        /// Gets the name from the opened project (.project file) that determines 
        /// the last version saved.
        /// </summary>
        /// <param name="project">The opened project.</param>
        /// <returns>
        /// The name of the software that was used to save the project; 
        /// null otherwise.
        /// </returns>
        string GetSoftwareNameWhereLastSaved(IProject project);
    }
}
