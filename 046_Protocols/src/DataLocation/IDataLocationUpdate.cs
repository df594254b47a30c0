using System;

namespace Protocols.DataLocation
{
    /// <summary>
    /// The binding types whose devices' data locations are updated. Plug-ins add theirs once all
    /// system instances are created.
    /// </summary>
    public interface IDataLocationUpdate
    {
        void AddDeviceBindingType(Type deviceBindingType);
    }
}
