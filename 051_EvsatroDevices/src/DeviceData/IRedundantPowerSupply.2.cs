/*
 * Tells whether a power supply device is set as redundant.
 */
namespace Evsatro.Devices.DeviceData
{
    public interface IRedundantPowerSupply
    {
        bool IsRedundantPowerSupply { get; }
    }
}
