namespace Protocols.DataLocation
{
    public interface IDataLocationUpdate
    {
    }
}
