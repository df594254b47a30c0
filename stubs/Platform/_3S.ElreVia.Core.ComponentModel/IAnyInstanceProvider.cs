// Stand-in for the host platform: creates the implementation registered under a given type GUID.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.ComponentModel
{
    public interface IAnyInstanceProvider<T>
    {
        T TryCreate(Guid typeGuid);

        IEnumerable<Guid> TypeGuids { get; }
    }
}
