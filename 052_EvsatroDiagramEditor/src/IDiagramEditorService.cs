namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.Core.Objects;

    /// <summary>
    /// Finds or opens the diagram editor view of a project.
    /// </summary>
    public interface IDiagramEditorService
    {
        /// <summary>
        /// Opens a view only if the project has none yet, so repeated calls do not open more views.
        /// </summary>
        IDiagramEditorWrapper OpenDiagramEditorIfNeeded(int projectHandle);

        /// <summary>
        ///     Sucht DiagramEditor aus einer IObject in einer IProjectStructure und bei Referenzen auch im ReferenceManager.
        /// </summary>
        /// <remarks>
        ///     Erinnert euch dran, Referencemanager für Libraries nutzt unterschiedliche Handles addiert mit 10000
        /// </remarks>
        /// <param name="referenceStub">IObject in der ProjectStructure oder für Library im ReferencManager</param>
        /// <returns>DiagramEditorWrapper oder null</returns>
        IDiagramEditorWrapper FindDiagramEditorViewFrom(IMetaObjectStub referenceStub);
    }
}
