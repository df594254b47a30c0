// Stand-in for the host platform: the base of the host's own device categories.
using System;
using System.Drawing;

namespace _3S.ElreVia.DeviceObject
{
    public abstract class HostDeviceCategory : IDeviceCategory
    {
        public abstract int Category { get; }

        public abstract string Name { get; }

        public string Description => Name;

        public virtual Guid ParentDeviceCategory => Guid.Empty;

        public Icon LargeIcon => null;

        public Icon SmallIcon => null;
    }
}
