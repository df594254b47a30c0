namespace CdsObjectsHelper.Devices
{
    public interface IDevicer
    {
    }
}
