// Stand-in for the host platform: a device object of the device tree (version 9 of the interface).
namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject9 : IDeviceObject2
    {
        /// <summary>Whether the name may name the device (an identifier: letters, digits, single underscores, no digit first).</summary>
        bool CheckName(string stName);
    }
}
