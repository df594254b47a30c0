namespace NextoSystem.CpuConnectors
{
    using CdsObjectsHelper.Editors;
    using NextoSet;

    /// <summary>
    /// Resolves the connector of the Nexto CPU and its editor.
    /// </summary>
    public interface INextoCpuConnectorResolver
    {
        INextoFinder NextoFinder { get; }

        IEditorConnector GetConnectorEditor();
    }
}
