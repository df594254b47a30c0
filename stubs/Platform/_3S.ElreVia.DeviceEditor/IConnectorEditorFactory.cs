// Stand-in for the host platform: creates connector editors for the connectors it matches.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IConnectorEditorFactory
    {
    }
}
