using _3S.ElreVia.Core.Device;

namespace DeviceService
{
    /// <summary>
    /// Whether a device identification is the device (or one of the devices) a description names.
    /// </summary>
    public delegate bool MatchDeviceCriteria(IDeviceIdentification identification);
}
