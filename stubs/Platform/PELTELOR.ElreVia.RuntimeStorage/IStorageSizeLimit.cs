// Stand-in for the host platform: a storage limit by size (a trend recording's on the device).
namespace PELTELOR.ElreVia.RuntimeStorage
{
    public interface IStorageSizeLimit
    {
        StorageSizeUnit Unit { get; set; }

        int Size { get; set; }
    }
}
