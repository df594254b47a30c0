// Stand-in for the host platform: a category of the device catalogue, created by its type GUID.
using System;
using System.Drawing;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceCategory
    {
        int Category { get; }

        string Name { get; }

        string Description { get; }

        Guid ParentDeviceCategory { get; }

        Icon LargeIcon { get; }

        Icon SmallIcon { get; }
    }
}
