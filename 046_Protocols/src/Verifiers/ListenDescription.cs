namespace Protocols.Verifiers
{
    /// <summary>
    /// One port a device listens on, with the position of the parameter that holds it.
    /// </summary>
    public class ListenDescription
    {
        public string Protocol { get; set; }

        public int Port { get; set; }

        public long PositionId { get; set; }

        public bool NoBindToNet { get; set; }
    }
}
