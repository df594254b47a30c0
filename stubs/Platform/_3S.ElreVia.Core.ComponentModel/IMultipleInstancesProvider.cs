// Stand-in for the host platform: creates an instance of every implementation.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.ComponentModel
{
    public interface IMultipleInstancesProvider<T>
    {
        IEnumerable<T> Create();

        IEnumerable<Guid> TypeGuids { get; }
    }
}
