// Stand-in for the host platform: the frame of a device editor that edits the parameter sets of the connectors, and can show an editor's pages again.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IParameterSetEditorFrame : IConnectorEditorFrame
    {
    }

    public interface IParameterSetEditorFrame2 : IParameterSetEditorFrame
    {
        /// <summary>Asks the editor for its pages again and shows them.</summary>
        void UpdatePages(IConnectorEditor editor);
    }
}
