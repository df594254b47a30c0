namespace DeviceService
{
    public interface IObjectConstraintsFactory
    {
    }
}
