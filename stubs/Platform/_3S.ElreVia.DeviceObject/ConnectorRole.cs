// Stand-in for the host platform: whether a connector leads to the parent or to the children of a device.
namespace _3S.ElreVia.DeviceObject
{
    public enum ConnectorRole
    {
        Parent,
        Child,
        Master,
        Horizontal,
        Vertical
    }
}
