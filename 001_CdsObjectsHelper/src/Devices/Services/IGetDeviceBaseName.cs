using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Devices.Services
{
    /// <summary>
    /// The identifier-safe default name of a new device instance.
    /// </summary>
    public interface IGetDeviceBaseName
    {
        string Execute(IDeviceInfo deviceInfo);
    }
}
