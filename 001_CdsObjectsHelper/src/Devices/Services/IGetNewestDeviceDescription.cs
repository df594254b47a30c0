namespace CdsObjectsHelper.Devices.Services
{
    public interface IGetNewestDeviceDescription
    {
        /// <summary>The installed description of the type and id with the highest version; null if none is installed.</summary>
        _3S.ElreVia.DeviceObject.IDeviceDescription Execute(int deviceType, string deviceId);
    }
}
