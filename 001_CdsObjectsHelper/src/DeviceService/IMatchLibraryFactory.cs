namespace DeviceService
{
    public interface IMatchLibraryFactory
    {
    }
}
