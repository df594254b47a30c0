namespace Evsatro.DiagramEditor {
    /// <summary>
    /// Interface for services that can prevent modification of stations objects. 
    /// </summary>
    public interface IPreventModificationService {
        /// <summary>
        /// Prevents station objects from modification.
        /// </summary>
        void SetPreventModificationObjects();
    }
}
