// Stand-in for the host platform: the access a parameter gives offline or online.
namespace _3S.ElreVia.DeviceObject
{
    public enum AccessRight
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadWrite = 3
    }
}
