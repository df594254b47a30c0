// Stand-in for the host platform: hands out one shared instance of every implementation.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.ComponentModel
{
    public interface ISharedMultipleInstancesProvider<T>
    {
        IEnumerable<T> Value { get; }

        IEnumerable<Guid> TypeGuids { get; }
    }
}
