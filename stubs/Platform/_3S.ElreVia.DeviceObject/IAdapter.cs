// Stand-in for the host platform: an adapter of a master connector that holds the plugged modules.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IAdapter
    {
        Guid[] Modules { get; }

        int ModulesCount { get; }
    }

    /// <summary>An adapter whose slots are fixed by the device description.</summary>
    public interface IFixedAdapter : IAdapter
    {
    }
}
