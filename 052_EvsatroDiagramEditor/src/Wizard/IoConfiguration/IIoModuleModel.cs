namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    using Hardware;

    /// <summary>
    /// Represents a device catalog description for The IO Module of an IO Tree configuration
    /// </summary>
    public interface IIoModuleModel
    {
        /// <summary>
        /// Catalogue model behind this I/O entry.
        /// </summary>
        IModuleModel ModuleModel { get; }
        string Name { get; }
        string Text { get; }
        /// <summary>
        /// Count used when summing I/O points.
        /// </summary>
        int NumberOfIOPoints { get; }
    }
}
