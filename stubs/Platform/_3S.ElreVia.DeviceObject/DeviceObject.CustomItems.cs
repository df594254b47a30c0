// Stand-in for the host platform: the device object as the later interface versions name it, and
// its custom items (the named data blocks its description gives it).
namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : IDeviceObject8
    {
        public ICustomItemList CustomItems { get; set; } = new CustomItemList();
    }
}
