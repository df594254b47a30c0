using System.Collections.Generic;

namespace Protocols.Verifiers
{
    /// <summary>
    /// A device binding that listens on ports; it reports each of them.
    /// </summary>
    public interface IListenVerifier
    {
        IEnumerable<ListenDescription> GetListenPorts();
    }
}
