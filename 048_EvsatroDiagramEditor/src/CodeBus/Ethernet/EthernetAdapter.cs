using System.Linq;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;

namespace CodeBus.Ethernet
{
    /// <summary>
    /// The Ethernet adapter device (type DeviceCategories.EthernetAdapterType, 110), looked for among the children of
    /// the Ethernet interfaces of the CPU holding the reference object.
    /// </summary>
    public static class EthernetAdapter
    {
        public static DeviceLook DeviceLook { get; } = new DeviceLook(
            identification => identification.Type == DeviceCategories.EthernetAdapterType,
            stub => AP.NextoSystem.GetCpuDeviceFrom(stub)?.GetEthernetConnectors().SelectMany(ethStub => ethStub.GetChildren()));
    }
}
