/*
 * An editor view that can also refresh the shape of one device.
 */
namespace Evsatro.DiagramEditor
{
    using CodeObject;
    using global::_3S.ElreVia.Core.Views;

    public interface IDiagramEditorWrapper : IEditorView, IView
    {
        void UpdateDeviceShape(ObjectRef deviceRef);
    }
}
