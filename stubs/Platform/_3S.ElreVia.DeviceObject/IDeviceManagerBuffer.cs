// Stand-in for the host platform: the devices of the primary project that pass a buffer's filter.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceManagerBuffer
    {
        ICollection<Guid> DeviceGuids { get; }
    }
}
