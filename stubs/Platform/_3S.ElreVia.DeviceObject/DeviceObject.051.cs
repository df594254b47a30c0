// Stand-in for the host platform: the device object as the later interface versions name it.
namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : IDeviceObject8
    {
        /// <summary>The custom items of the device's description (XML elements by name).</summary>
        public ICustomItemList CustomItems { get; set; } = new CustomItemList();
    }
}
