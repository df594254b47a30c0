// Stand-in for the host platform: a device as a logical/physical device (a plain device is physical and maps
// nothing until mappings are added).
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : ILogicalDevice2
    {
        public bool IsLogical { get; set; }

        public bool IsPhysical => !IsLogical;

        public IList<IMappedDevice> MappedDevices { get; } = new List<IMappedDevice>();

        public bool MappingPossible { get; set; }
    }
}
