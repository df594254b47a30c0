/*
 * Resolves the CPU connector and exposes the connector object, its editor and its integer id.
 */
namespace Evsatro.DiagramEditor.MastertoolConnector
{
    using CdsObjectsHelper.Editors;
    using global::_3S.ElreVia.DeviceObject;

    public interface INextoCpuMastertoolConnectorResolver
    {
        IConnector GetConnector();

        IEditorConnector GetConnectorEditor();

        int GetConnectorId();
    }
}
