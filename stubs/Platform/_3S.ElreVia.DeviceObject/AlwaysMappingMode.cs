// Stand-in for the host platform: when always-mapped variables are updated.
namespace _3S.ElreVia.DeviceObject
{
    public enum AlwaysMappingMode
    {
        Default = 0,
        WithIo = 1
    }
}
