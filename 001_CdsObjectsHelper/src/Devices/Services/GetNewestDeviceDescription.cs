using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using CodeObject;

namespace CdsObjectsHelper.Devices.Services
{
    /// <summary>
    /// Of the installed descriptions of a device type and id, the one of the highest version.
    /// </summary>
    [TypeGuid("{20E321CF-AB89-40AF-A582-9A3731AE7E03}")]
    internal class GetNewestDeviceDescription : IGetNewestDeviceDescription
    {
        public IDeviceDescription Execute(int deviceType, string deviceId)
        {
            return CodeBase.DeviceHelper.GetNewestDeviceDescription(identification => identification.IsDevice(deviceType, deviceId));
        }
    }
}
