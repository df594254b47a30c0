/*
 * CPU device data that adds its CPU connector module type.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface ICpuDevice : IDeviceDataBase
    {
        int CPUConnectorModuleType { get; }
    }
}
