namespace CdsObjectsHelper.Devices.Values
{
    public interface IValueHandlerFactory
    {
    }
}
