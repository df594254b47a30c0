// Stand-in for the host platform: an editor for the connectors of a device object.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IConnectorEditor
    {
    }
}
