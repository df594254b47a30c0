using System;

namespace Protocols
{
    /// <summary>
    /// The binding types of devices that listen on a port (IListenVerifier). Plug-ins add theirs
    /// once all system instances are available.
    /// </summary>
    public interface IStoreListenDeviceBinding
    {
        void Add(Type deviceBindingType);
    }
}
