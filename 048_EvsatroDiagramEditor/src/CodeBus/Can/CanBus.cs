using System.Linq;
using CodeObject;
using Evsatro.Devices;

namespace CodeBus.Can
{
    /// <summary>
    /// The CAN bus device (type 15, id "181015", the device CanConstraintsVerifier accepts below a CAN connector),
    /// looked for among the children of the CAN connectors (module type 15) of the CPU holding the reference object.
    /// </summary>
    public static class CanBus
    {
        public static DeviceLook DeviceLook { get; } = new DeviceLook(
            identification => identification.IsDevice(15, "181015"),
            stub => AP.NextoSystem.GetCpuDeviceFrom(stub)?.GetExplicitConnectors(15).SelectMany(canStub => canStub.GetChildren()));
    }
}
