using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Devices.Services
{
    /// <summary>
    /// The base name of a new device instance, from the name the caller asks for and the device's info.
    /// </summary>
    public interface IResolveDeviceBaseName
    {
        string Execute(string baseName, IDeviceInfo deviceInfo);
    }
}
