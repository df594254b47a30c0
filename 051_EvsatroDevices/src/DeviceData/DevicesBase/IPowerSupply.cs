/*
 * Device data for a power supply, adding its current consumption.
 */
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface IPowerSupply : IDeviceDataBase
    {
        int CurrentConsumption { get; }
    }
}
