namespace DeviceService
{
    public interface ILibraryConstraintsFactory
    {
    }
}
