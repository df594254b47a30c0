// Stand-in for the host platform: a device object's attributes (name, value) and its simulation mode.
using System.Collections.Specialized;

namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : IDeviceObject4
    {
        public DeviceAttributesCollection Attributes { get; } = new DeviceAttributesCollection();

        public bool SimulationMode { get; set; }
    }
}
