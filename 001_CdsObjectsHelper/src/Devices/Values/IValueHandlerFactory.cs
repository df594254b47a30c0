namespace CdsObjectsHelper.Devices.Values
{
    public interface IValueHandlerFactory
    {
        /// <summary>Creates the value handler for the parameters of a connector of a device description.</summary>
        IValueHandler Create(_3S.ElreVia.DeviceObject.IDeviceDescription deviceDescription, int connectorId);
    }
}
