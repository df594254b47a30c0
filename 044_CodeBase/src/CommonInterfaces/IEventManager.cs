namespace CodeBase.CommonInterfaces
{
    /// <summary>
    /// System instance through which the product's plug-ins raise and receive their own events.
    /// </summary>
    public interface IEventManager
    {
    }
}
