// Stand-in for the host platform: the read/write access of a parameter.
namespace _3S.ElreVia.DeviceObject
{
    public enum AccessRight
    {
        None,
        Read,
        Write,
        ReadWrite
    }
}
