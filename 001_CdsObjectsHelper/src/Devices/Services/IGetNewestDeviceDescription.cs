namespace CdsObjectsHelper.Devices.Services
{
    public interface IGetNewestDeviceDescription
    {
    }
}
