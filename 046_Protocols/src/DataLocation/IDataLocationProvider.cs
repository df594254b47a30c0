namespace Protocols.DataLocation
{
    /// <summary>A plug-in's provider of the data locations of its devices.</summary>
    public interface IDataLocationProvider
    {
    }
}
