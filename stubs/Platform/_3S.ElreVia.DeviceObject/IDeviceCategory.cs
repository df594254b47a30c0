// Stand-in for the host platform: a category of the device catalogue; the catalogue finds the
// categories by their type guid and hangs each below its parent category.
using System;
using System.Drawing;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceCategory
    {
        string Name { get; }

        int Category { get; }

        string Description { get; }

        Icon LargeIcon { get; }

        Icon SmallIcon { get; }

        Guid ParentDeviceCategory { get; }
    }
}
