// Stand-in for the host platform: the installed device descriptions.
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Core.Device
{
    public interface IDeviceRepository
    {
        IDeviceDescription[] GetAllDevices();

        IDeviceDescription GetDevice(IDeviceIdentification deviceIdentification);

        /// <summary>The descriptions of the device's type and id, in every version and module variant.</summary>
        IDeviceDescription[] GetAllDevices(IDeviceIdentification deviceIdentification);
    }
}
