using System.Linq;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;

namespace CodeBus.Profinet
{
    /// <summary>
    /// The dual-port PROFINET controller (device type ProfinetHelper.ProfinetControllerDeviceType, 80), looked for among
    /// the children of the Ethernet interfaces of the CPU holding the reference object. No file names an id of its own
    /// for the dual-port model, so the controller type stands for it.
    /// </summary>
    public static class PNControllerDualPort
    {
        public static DeviceLook DeviceLook { get; } = new DeviceLook(
            identification => identification.Type == ProfinetHelper.ProfinetControllerDeviceType,
            stub => AP.NextoSystem.GetCpuDeviceFrom(stub)?.GetEthernetConnectors().SelectMany(ethStub => ethStub.GetChildren()));
    }
}
