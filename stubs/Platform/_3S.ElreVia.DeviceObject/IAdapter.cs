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

    /// <summary>An adapter that takes a varying number of devices, up to its limit.</summary>
    public interface IVarAdapter : IAdapter
    {
        int MaxDevices { get; }
    }

    /// <summary>The adapters of a connector, by index.</summary>
    public interface IAdapterList : System.Collections.IEnumerable
    {
        int Count { get; }

        IAdapter this[int nIndex] { get; }
    }

    /// <summary>A connector's adapters as a list that can be added to.</summary>
    public class AdapterCollection : List<IAdapter>, IAdapterList
    {
    }
}
