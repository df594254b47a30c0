// Stand-in for the host platform: the installed device descriptions.
namespace _3S.ElreVia.Core.Device
{
    public interface IDeviceDescription
    {
        IDeviceIdentification DeviceIdentification { get; }

        string Name { get; }
    }

    public interface IDeviceRepository
    {
        IDeviceDescription[] GetAllDevices();

        IDeviceDescription GetDevice(IDeviceIdentification deviceIdentification);
    }
}
