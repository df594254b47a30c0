/*
 * A device data contract that adds the CPU connector module type.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface ICpuDevice : IDeviceDataBase
    {
        int CPUConnectorModuleType { get; }
    }
}
