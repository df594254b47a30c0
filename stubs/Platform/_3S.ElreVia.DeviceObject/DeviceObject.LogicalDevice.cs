// Stand-in for the host platform: the device object as a logical or physical device (a plain device is
// neither until set), with the devices it is mapped onto.
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : ILogicalDevice
    {
        public bool IsLogical { get; set; }

        public bool IsPhysical { get; set; }

        public IList<IMappedDevice> MappedDevices { get; } = new List<IMappedDevice>();
    }
}
