// Stand-in for the host platform: an adapter of a master connector that holds the plugged modules.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IAdapter
    {
        Guid[] Modules { get; }
    }
}
