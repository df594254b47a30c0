namespace DeviceService
{
    public interface IDeviceConstraintsFactory
    {
    }
}
