namespace DeviceService
{
    public interface IMatchConnectorFactory
    {
    }
}
