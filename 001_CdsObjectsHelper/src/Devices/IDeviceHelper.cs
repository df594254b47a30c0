namespace CdsObjectsHelper.Devices
{
    /// <summary>
    /// System instance with the device look-ups that the product's plug-ins share.
    /// </summary>
    public interface IDeviceHelper
    {
    }
}
