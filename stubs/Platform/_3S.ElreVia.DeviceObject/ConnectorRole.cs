// Stand-in for the host platform: whether a connector is the parent side or the child side.
namespace _3S.ElreVia.DeviceObject
{
    public enum ConnectorRole
    {
        Parent = 0,
        Child = 1
    }
}
