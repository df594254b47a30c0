using System.Linq;
using CodeObject;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices
{
    /// <summary>
    /// The EtherCAT master device (Master type, EthercatHelper.EthercatMasterId), looked for among the children of the
    /// Ethernet interfaces of the CPU holding the reference object.
    /// </summary>
    public static class EthercatMaster
    {
        public static DeviceLook DeviceLook { get; } = new DeviceLook(
            identification => Devicer.IsDevice(identification, (int)DeviceTypes.Master, EthercatHelper.EthercatMasterId),
            stub => AP.NextoSystem.GetCpuDeviceFrom(stub)?.GetEthernetConnectors().SelectMany(ethStub => ethStub.GetChildren()));
    }
}
