// Stand-in for the host platform: the frame of a device editor that hosts the connector editors and their pages.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IConnectorEditorFrame
    {
    }
}
