namespace Evsatro.DiagramEditor.ProjectUpdate.Services
{
    /// <summary>
    /// Detects whether the byte order changed during a project update.
    /// </summary>
    public interface IEndiannessComparer
    {
        /// <summary>
        /// Compare endianness interface.
        /// </summary>
        /// <returns>true if Endianness has changed.</returns>
        bool HasEndiannessChanged();
    }
}
