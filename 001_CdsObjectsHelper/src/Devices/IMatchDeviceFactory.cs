namespace CdsObjectsHelper.Devices
{
    public interface IMatchDeviceFactory
    {
    }
}
