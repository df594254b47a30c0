using System;
using System.Collections.Generic;

namespace Protocols.Verifiers
{
    /// <summary>
    /// The mapping binding types of all plug-ins, so that the mappings of a project can be loaded
    /// and counted together. Plug-ins add theirs once all system instances are available.
    /// </summary>
    public interface IStoreMappingDeviceBinding
    {
        void Add(Type deviceBindingType);

        IEnumerable<Type> GetTypes();
    }
}
