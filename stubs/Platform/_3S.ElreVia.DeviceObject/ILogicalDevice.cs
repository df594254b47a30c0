// Stand-in for the host platform: a device that is logical (mapped onto physical devices) or physical
// (the target of logical devices), with its mappings.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IMappedDevice
    {
        bool IsMapped { get; }

        Guid GetMappedDevice { get; }
    }

    public interface ILogicalDevice
    {
        bool IsLogical { get; }

        bool IsPhysical { get; }

        IList<IMappedDevice> MappedDevices { get; }
    }

    public interface ILogicalDevice2 : ILogicalDevice
    {
        bool MappingPossible { get; set; }
    }
}
