/*
 * Returns an integer connector id for the given CPU editor.
 */
namespace Evsatro.DiagramEditor.MastertoolConnector
{
    using CdsObjectsHelper.Editors;

    public interface IMastertoolConnectorManager
    {
        int GetConnectorId(IEditorDevice cpuEditor);
    }
}
