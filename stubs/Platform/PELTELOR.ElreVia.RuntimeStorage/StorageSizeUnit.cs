// Stand-in for the host platform: the unit of a storage size limit.
namespace PELTELOR.ElreVia.RuntimeStorage
{
    public enum StorageSizeUnit
    {
        MegaBytes
    }
}
